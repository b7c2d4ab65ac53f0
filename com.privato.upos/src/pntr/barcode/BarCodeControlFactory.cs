/*
 * Turns device information into a barcode command creator. The station overloads read the class
 * and assembly names of the creator and of its code factory into a BarCodeNameStruct, from
 * unprefixed keys, receipt keys (Rec) or slip keys (Slp). The struct overload loads the creator
 * type by reflection and constructs it with the struct as its only argument. Each overload returns
 * null rather than throwing when its input is null, a key cannot be read or the creator cannot be
 * made.
 */
namespace com.privato.upos.pntr.barcode {
	using System;
	using System.Collections;
	using Microsoft.PointOfService;

	using com.privato.uposcommon.util.XML;
	

	
	/**
	 * バーコードコントロール ファクトクラスです。
	 */
	public class BarCodeControlFactory {
		
		public static BaseBarCodeCommandCreator Create(BaseXMLDeviceInfo deviceInfo) {
			// If pass parameter is null, it returns null.
			if(deviceInfo == null) {
				return null;
			}
			
			BarCodeNameStruct classNameStruct = new BarCodeNameStruct();
			// Any exception while reading a key returns null, so no creator is built from
			// half-filled names.
			try {
				// バーコード生成クラス名設定
				classNameStruct.SetCreateBarCodeClassName(deviceInfo.GetValue("BarCodeCommandCreator"));
				classNameStruct.SetCreateBarCodeClassAssemName(deviceInfo.GetValue("BarCodeCommandCreatorAssem"));
				
				// バーコードコマンドファクトクラス名設定
				classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("BarCodeCommandFactory"));
				classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("BarCodeCommandFactoryAssem"));
			} catch(System.Exception e) {
				return null;
			}
			return Create(classNameStruct);
		}

		public static BaseBarCodeCommandCreator Create(int iStationIndex, BaseXMLDeviceInfo deviceInfo) {
			// If pass parameter is null, it returns null.
			if(deviceInfo == null) {
				return null;
			}
			
			BarCodeNameStruct classNameStruct = new BarCodeNameStruct();
			try {
				// Set the name of create bar code class.
				if(iStationIndex == 0) {
					// Station 0 reads the receipt keys; every other index, negative included,
					// reads the slip keys below.
					classNameStruct.SetCreateBarCodeClassName(deviceInfo.GetValue("RecBarCodeCommandCreator"));
					classNameStruct.SetCreateBarCodeClassAssemName(deviceInfo.GetValue("RecBarCodeCommandCreatorAssem"));

					// Set the name of bar code command factory class.
					classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("RecBarCodeCommandFactory"));
					classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("RecBarCodeCommandFactoryAssem"));
				} else {
					// Set the name of create bar code class.
					classNameStruct.SetCreateBarCodeClassName(deviceInfo.GetValue("SlpBarCodeCommandCreator"));
					classNameStruct.SetCreateBarCodeClassAssemName(deviceInfo.GetValue("SlpBarCodeCommandCreatorAssem"));

					// Set the name of bar code command factory class.
					classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("SlpBarCodeCommandFactory"));
					classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("SlpBarCodeCommandFactoryAssem"));
				}
			} catch(System.Exception e) {
				return null;
			}
			return Create(classNameStruct);
		}

		public static BaseBarCodeCommandCreator Create(BarCodeNameStruct classNameStruct) {
			// If pass parameter is null, it returns null.
			if(classNameStruct == null) {
				return null;
			}
			
			BaseBarCodeCommandCreator objBarCodeControl = null;

			// もし、バーコードファクトリクラスがロードされていない場合は、強制的にロードする。
			// ただし、その場合は定数を変更することはできない。
			try {
				// Loads a class
				System.Type.GetType(classNameStruct.GetCommandFactoryClassName());
				// The type found above is discarded; the creator's constructor resolves the
				// factory again itself.
				try {
					// This branch is chosen by the factory's assembly name. When it is empty, the
					// creator type is looked up by its bare name; otherwise by creator name plus
					// creator assembly name.
					if(classNameStruct.GetCommandFactoryClassAssemName() == null ||
						classNameStruct.GetCommandFactoryClassAssemName().Equals("")) {
						System.Type[] parameterTypes = new System.Type[1];
						parameterTypes[0] = classNameStruct.GetType();

					System.Reflection.ConstructorInfo c = System.Type.GetType(classNameStruct.GetCreateBarCodeClassName()).GetConstructor(parameterTypes);
					objBarCodeControl = (BaseBarCodeCommandCreator) (c.Invoke(new object[ 1] {
								  classNameStruct}));
					} else {
						System.Type cObj = System.Type.GetType(classNameStruct.GetCreateBarCodeClassName() + ","
							+ classNameStruct.GetCreateBarCodeClassAssemName());
						objBarCodeControl = (BaseBarCodeCommandCreator)System.Activator.CreateInstance(
							cObj, new object[] { classNameStruct });
					}
				} catch(System.Exception e1) {
					// A creator type that is not found fails here as a null dereference or null
					// argument. An exception from the creator's constructor arrives wrapped by
					// reflection. Either way the result is null.
					return null;
				}
			} catch(System.Exception e2) {
			}
			// Still null if the lookup before the inner block threw, since that catch falls
			// through.
			return objBarCodeControl;
		}
	}
}
