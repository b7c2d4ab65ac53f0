/*
 * Creates the print-bitmap and set-bitmap objects named in device configuration, using reflection.
 * Each Create method has two overloads. The one taking BaseXMLDeviceInfo copies eight class-name
 * and assembly-name values into an ImageClassNameStruct. It then passes the struct to the overload
 * that loads the type, calls its parameterless constructor and hands the same struct to the new
 * object. Lookup and construction failures are caught and turned into a null result, so callers
 * must check for null.
 */
using System;
using com.privato.uposcommon.util.XML;
using com.privato.upos.pntr;

namespace com.privato.upos.pntr.image
{
	public class ImageControlFactory
	{
		public virtual BasePrintBitmap CreatePrintBitmap(BaseXMLDeviceInfo deviceInfo)
		{
			ImageClassNameStruct classNameStruct;
			
			if (deviceInfo == null)
			{
				return (null);
			}
			
			classNameStruct = new ImageClassNameStruct();
			
			//This is done to handle if image information was not given 
			//in the config file
			try
			{
				// Any exception while reading these values aborts and returns null, so a partly
				// filled struct is never passed on.
				classNameStruct.SetCheckImageFileClassName(deviceInfo.GetValue("CheckImageFile"));
				classNameStruct.SetCheckImageFileClassAssemName(deviceInfo.GetValue("CheckImageFileAssem"));
				classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("ImageCommandFactory"));
				classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("ImageCommandFactoryAssem"));
				classNameStruct.SetPrintBitmapClassName(deviceInfo.GetValue("PrintBitmap"));
				classNameStruct.SetPrintBitmapClassAssemName(deviceInfo.GetValue("PrintBitmapAssem"));
				classNameStruct.SetSetBitmapClassName(deviceInfo.GetValue("SetBitmap"));
				classNameStruct.SetSetBitmapClassAssemName(deviceInfo.GetValue("SetBitmapAssem"));
			}
			catch (System.Exception e)
			{
				return (null);
			}
			return CreatePrintBitmap(classNameStruct);
		}
		
		public virtual BasePrintBitmap CreatePrintBitmap(ImageClassNameStruct classNameStruct)
		{
			BasePrintBitmap basePrintBitmap = null;
			
			if (classNameStruct == null)
			{
				return (null);
			}
			try
			{
				// Without an assembly name the class name alone goes to Type.GetType, which finds
				// only types in the calling assembly or the core library unless the name is
				// assembly-qualified. An unresolved name leaves c null, and the resulting
				// exception is caught, so null is returned.
				if ((classNameStruct.GetPrintBitmapClassAssemName() == null) || classNameStruct.GetPrintBitmapClassAssemName().Equals(""))
				{
					System.Type c = System.Type.GetType(classNameStruct.GetPrintBitmapClassName());
					
					System.Reflection.ConstructorInfo[] constructors = c.GetConstructors();
					System.Type[] @params = new System.Type[]{};
					constructors[0].GetParameters();
					// Needs a public parameterless constructor, and the type must derive from
					// BasePrintBitmap; otherwise the exception is caught and null is returned.
					basePrintBitmap = (BasePrintBitmap) c.GetConstructor(@params).Invoke(new System.Object[]{});
				}
				else
				{
					// With an assembly name, class and assembly are joined as "Class,Assembly" so
					// that Type.GetType can load the type from that assembly.
					System.Type clss = System.Type.GetType(classNameStruct.GetPrintBitmapClassName() + "," + classNameStruct.GetPrintBitmapClassAssemName());
					
					basePrintBitmap = (BasePrintBitmap) System.Activator.CreateInstance(clss, new System.Object[]{});
				}
				System.Type.GetType(classNameStruct.GetCheckImageFileClassName());
				System.Type.GetType(classNameStruct.GetCommandFactoryClassName());
				// The new object receives the whole struct, so it also has the other configured
				// class and assembly names.
				basePrintBitmap.SetClassNameStruct(classNameStruct);
			}
			catch (System.Exception e)
			{
			}
			return basePrintBitmap;
		}
		
		public virtual BaseSetBitmap CreateSetBitmap(BaseXMLDeviceInfo deviceInfo)
		{
			ImageClassNameStruct classNameStruct;
			
			if (deviceInfo == null)
			{
				return (null);
			}
			
			classNameStruct = new ImageClassNameStruct();
			
			//This is done to handle if image information was not given 
			//in the config file
			try
			{
				classNameStruct.SetCheckImageFileClassName(deviceInfo.GetValue("CheckImageFile"));
				classNameStruct.SetCheckImageFileClassAssemName(deviceInfo.GetValue("CheckImageFileAssem"));
				classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("ImageCommandFactory"));
				classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("ImageCommandFactoryAssem"));
				classNameStruct.SetPrintBitmapClassName(deviceInfo.GetValue("PrintBitmap"));
				classNameStruct.SetPrintBitmapClassAssemName(deviceInfo.GetValue("PrintBitmapAssem"));
				classNameStruct.SetSetBitmapClassName(deviceInfo.GetValue("SetBitmap"));
				classNameStruct.SetSetBitmapClassAssemName(deviceInfo.GetValue("SetBitmapAssem"));
			}
			catch (System.Exception e)
			{
				return (null);
			}

			return CreateSetBitmap(classNameStruct);
		}
		
		public virtual BaseSetBitmap CreateSetBitmap(ImageClassNameStruct classNameStruct)
		{
			BaseSetBitmap baseSetBitmap = null;
			
			if (classNameStruct == null)
			{
				return (null);
			}
			try
			{
				// Same resolution as CreatePrintBitmap, but using the SetBitmap class and assembly
				// names and casting the result to BaseSetBitmap.
				if ((classNameStruct.GetSetBitmapClassAssemName() == null) || classNameStruct.GetSetBitmapClassAssemName().Equals(""))
				{
					System.Type c = System.Type.GetType(classNameStruct.GetSetBitmapClassName());
					
					System.Reflection.ConstructorInfo[] constructors = c.GetConstructors();
					System.Type[] @params = new System.Type[]{};
					constructors[0].GetParameters();
					baseSetBitmap = (BaseSetBitmap) c.GetConstructor(@params).Invoke(new System.Object[]{});
				}
				else
				{
					System.Type clss = System.Type.GetType(classNameStruct.GetSetBitmapClassName() + "," + classNameStruct.GetSetBitmapClassAssemName());
					
					baseSetBitmap = (BaseSetBitmap) System.Activator.CreateInstance(clss, new System.Object[]{});
				}
				System.Type.GetType(classNameStruct.GetCheckImageFileClassName());
				System.Type.GetType(classNameStruct.GetCommandFactoryClassName());
				baseSetBitmap.SetClassNameStruct(classNameStruct);
			}
			catch (System.Exception e)
			{
			}
			
			return baseSetBitmap;
		}
	}	
}
