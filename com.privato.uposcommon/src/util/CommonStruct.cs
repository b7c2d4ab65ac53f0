using System;
using System.Reflection;

namespace com.privato.uposcommon.util
{
	
	
	/// <summary>Common structure ( Getter/Setter ) </summary>
	/// <since>1.11.04253.10500</since>
	public class CommonStruct
	{
		
		/// <summary>This function checks equality between two structures.</summary>
		/// <param name="objTarget">Object that compares with this object.</param>
		/// <returns>true : Equal<BR>
		/// false : Not equal<BR></returns>
		/// <since>1.11.4253.10500</since> 
		public  override bool Equals(System.Object objTarget)
		{
			// Compares every public Get method result, with no names excluded.
			return Equals(objTarget, null);
		}
		
		/// <summary>This function returns hashcode value of this object.</summary>
		/// <returns>0</returns>
		/// <since>1.11.4253.10500</since> 
		public override int GetHashCode()
		{
			// Every instance hashes to 0, so hashing stays consistent with the getter-based
			// Equals, at the cost of all instances sharing one bucket.
			return 0;
		}
		
		
		/// <summary>This function checks equality between two structures.</summary>
		/// <param name="objTarget">Object that compares with this object.</param>
		/// <param name="astrIgnore">Array of method name that is excluded from equality check.</param>
		/// <returns>true : Equal<BR>
		/// false : Not equal<BR></returns>
		/// <since>1.11.4253.10500</since> 
		protected virtual bool Equals(System.Object objTarget, System.String[] astrIgnore)
		{
			
			// At the time of parameter exception, it is assumed that objects are not equal.
			if (objTarget == null) 
			{
				return false;
			}
			
			// Not equal if the class of the object is not the same.
			if (!GetType().Equals(objTarget.GetType())) 
			{
			    // Exact runtime type must match; a subclass instance is never equal to its base.
			    return false;
			}
			
			// getXXX method acquisition
			System.Reflection.MethodInfo[] refs = objTarget.GetType().GetMethods();
			
			// Comparison of value of getXXX method
			try
			{
				for (int i = 0; i < refs.Length; i++)
				{
					
					// Getter of this class
					if (refs[i].Name.StartsWith("Get"))
					{
						
						// Exclude check necessary
						if (astrIgnore != null)
						{
							if (0 != (astrIgnore.Length))
							{
								bool bIgnoreFlag = false;
								for (int iCount = 0; iCount < (astrIgnore.Length); iCount++)
								{
									// Ignore names are given without the "Get" prefix, so "Name"
									// excludes GetName.
									if (refs[i].Name.Equals("Get" + astrIgnore[iCount]))
									{
										bIgnoreFlag = true;
										break;
									}
								}
								// If it is target of exclude check, advance to next Getter.
								if (bIgnoreFlag == true)
								{
									continue;
								}
							}
						}
						
						// The value of the method acquired from an argument.
						System.Object objValue = refs[i].Invoke(objTarget, null);
						
						// The value of the method acquired from the own ( this ).
						System.Object retVal = refs[i].Invoke(this, null);
						
						// Two null values count as equal; exactly one null makes the objects
						// unequal.
						if ((objValue != null) || (retVal != null))
						{
							if ((objValue == null) || (retVal == null))
							{
								return false;
							}
							
							// Array check.
							if (objValue.GetType().IsArray)
							{
								if (objValue is object[])
								{
									// In case of object array type, call the dedicated comparison function
									if (ArraysSupport.IsArrayEqual((object[]) objValue, (object[]) retVal))
									{
										continue;
									}
									else
									{
										return false;    // Returns result of not equal
									}
								}
								else
								{
									// Non-object arrays, such as byte[], are compared element
									// by element too.
									bool result = ArraysSupport.IsArrayEqual((System.Array) objValue, (System.Array) retVal);
									if (result)
									{
										continue;
									}
									else
									{
										return false;    // Returns result of not equal
									}
								}
							}
							else
							{
								if (refs[i] != null)
								{
									if (retVal.Equals(objValue) == false)
									{
										return false;    // In case of result not equal, return not equal.
									}
								}
							}
						}
					}
				}
			}
			catch(System.Exception e)
			{
				// Any getter that needs parameters or throws makes the whole comparison return
				// false; GetType and GetHashCode also start with "Get" and are invoked too.
				return false;
			}
			
			return true;    // Return result of equal
		}
		
		
		/// <summary>Common ( import ) clone function</summary>
		/// <returns> object entity</returns>
		/// <since>1.11.4253.10500</since> 
		public virtual System.Object Clone()
		{
			// generate import instance
			System.Object retObj = new System.Object();
			
			try
			{
				System.Type[] parameterTypes = new System.Type[0];
				foreach (ConstructorInfo constructor  in GetType().GetConstructors())
				{
					ParameterInfo[] parameterLength = constructor.GetParameters();
					if (parameterLength.Length == 0)
					{
						// Only types with a public parameterless constructor are cloned; otherwise
						// the result is a plain Object and the setter calls below fail silently.
						retObj = GetType().GetConstructor(parameterTypes).Invoke(new System.Object[0]);
						break;
					}
				}
			}
			catch(System.Exception e)
			{
				// Return null in case of exception
				return null;
			}
			
			// Get a reference of all processed methods
			System.Reflection.MethodInfo[] refs = GetType().GetMethods();
			
			System.Reflection.MethodInfo obj = null;
			
			try
			{
				for (int i = 0; i < refs.Length; i ++)
				{
					// Only for Getter
					if (refs[i].Name.StartsWith("Get"))
					{
						System.Object value = null;
						
                        // Acquire value
						try
						{
							value = refs[i].Invoke(this, null);
						}
						catch(System.Exception e)
						{
							continue;
						}
						
						// Acquire a reference of corresponding Setter
						System.Type[] parameters = new System.Type[]{refs[i].ReturnType};
						
						try
						{
							// Matches SetXxx whose single parameter type equals GetXxx's return
							// type; getters without such a setter are skipped.
							obj = GetType().GetMethod("Set" + refs[i].Name.Substring(3), parameters);
						}
						catch(System.Exception e)
						{
							continue;
						}
						
						// Skip a Getter without corresponding Setter
						if (obj == null)
						{
							continue;
						}
						
						// Initialize an array for call
						System.Object[] argObjects = new System.Object[1];
						
						// Array
						if ((value != null) && (value.GetType().IsArray))
						{
							// Data length
							int arrayLength = ((System.Array) value).Length;
							
							// Type of array
							System.Type elementType = value.GetType().GetElementType();
							
							// Initialize an array for storage
							System.Object newObjects = System.Array.CreateInstance(elementType, arrayLength);
							
							// Copy an array
							System.Array.Copy((System.Array) value, 0, (System.Array) newObjects, 0, arrayLength);
							
							// Value of get
							argObjects[0] = newObjects;
						}
							// Other
						else
						{
							// Value of get
							argObjects[0] = value;
						}
						
						// Call data set method
						obj.Invoke(retObj, argObjects);
					}
				}
			}
			catch(System.Exception e)
			{
				// Do nothing
			}
			
			// Return result of import a clone
			return retObj;
		}
	}
}
