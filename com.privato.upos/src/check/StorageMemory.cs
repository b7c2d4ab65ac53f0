using System;
using System.Collections;
using System.IO;
using Microsoft.PointOfService;

namespace com.privato.upos.check
{
	/// <summary> The image storage of the service (StoreImage, RetrieveMemory, ClearImage): a folder
	/// that holds each image as "index.img" and its FileID and ImageTagData as the two lines of
	/// "index.txt"; the indexes count up from 1 and the images stay from one session to the next.
	/// </summary>
	public class StorageMemory
	{
		/// <summary> Size of an image assumed while none is stored</summary>
		private const int NOMINAL_IMAGE_SIZE = 65536;

		private const int EXT_ILLEGAL_PARAMETER = 1004;

		private string m_strDirectory;
		private long m_lCapacity;

		/// <summary> FileID and ImageTagData of the stored images by index</summary>
		private SortedList m_mapImages = new SortedList();

		/// <summary> Opens the storage in a folder, which is made when it does not exist</summary>
		/// <param name="strDirectory">folder</param>
		/// <param name="iCapacity">bytes the images may take</param>
		/// <exception cref="PosControlException">the folder cannot be used</exception>
		public virtual void InitializeInstance(string strDirectory, int iCapacity)
		{
			m_strDirectory = strDirectory;
			m_lCapacity = iCapacity;
			m_mapImages.Clear();
			try
			{
				Directory.CreateDirectory(strDirectory);
				foreach (string strFile in Directory.GetFiles(strDirectory, "*.txt"))
				{
					int iIndex;
					string[] astrLines = File.ReadAllLines(strFile);
					if (int.TryParse(Path.GetFileNameWithoutExtension(strFile), out iIndex) && astrLines.Length == 2
						&& File.Exists(GetImageFile(iIndex)))
					{
						m_mapImages[iIndex] = astrLines;
					}
				}
			}
			catch (Exception e)
			{
				throw new PosControlException("The image storage cannot be used: " + strDirectory, ErrorCode.Failure, e);
			}
		}

		public virtual void DeleteInstance()
		{
			m_mapImages.Clear();
		}

		/// <summary> Stores an image</summary>
		/// <returns>the index it is stored under</returns>
		/// <exception cref="PosControlException">the FileID is used already, or the storage is full</exception>
		public virtual int Store(byte[] abyImageData, string strFileID, string strImageTagData)
		{
			if (strFileID.Length > 0 && GetFileIndexFromFileID(strFileID) >= 0)
			{
				throw new PosControlException("The FileID is used already.", ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			if (GetUsedSize() + abyImageData.Length > m_lCapacity)
			{
				throw new PosControlException("There is not enough free space in the image storage.", ErrorCode.Failure);
			}
			int iIndex = 1;
			foreach (int iUsed in m_mapImages.Keys)
			{
				iIndex = iUsed + 1;
			}
			try
			{
				File.WriteAllBytes(GetImageFile(iIndex), abyImageData);
				File.WriteAllLines(GetInfoFile(iIndex), new string[] { strFileID, strImageTagData });
			}
			catch (Exception e)
			{
				throw new PosControlException("The image cannot be stored.", ErrorCode.Failure, e);
			}
			m_mapImages[iIndex] = new string[] { strFileID, strImageTagData };
			return iIndex;
		}

		/// <summary> Reads a stored image</summary>
		/// <param name="iFileIndex">its index; 0 looks it up by the ImageTagData in astrImageTagData[0]
		/// and gets the index found</param>
		/// <param name="astrFileID">gets its FileID</param>
		/// <param name="astrImageTagData">gets its ImageTagData</param>
		/// <returns>the image file</returns>
		/// <exception cref="PosControlException">no such image (NoExist)</exception>
		public virtual byte[] Retrieve(ref int iFileIndex, string[] astrFileID, string[] astrImageTagData)
		{
			if (iFileIndex == 0)
			{
				iFileIndex = GetFileIndexFromImageTagData(astrImageTagData[0]);
			}
			string[] astrInfo = GetInfo(iFileIndex);
			astrFileID[0] = astrInfo[0];
			astrImageTagData[0] = astrInfo[1];
			return File.ReadAllBytes(GetImageFile(iFileIndex));
		}

		/// <summary> Deletes a stored image</summary>
		/// <exception cref="PosControlException">no such image (NoExist)</exception>
		public virtual void DeleteAt(int iFileIndex)
		{
			GetInfo(iFileIndex);
			File.Delete(GetImageFile(iFileIndex));
			File.Delete(GetInfoFile(iFileIndex));
			m_mapImages.Remove(iFileIndex);
		}

		/// <summary> Deletes every stored image</summary>
		public virtual void DeleteAll()
		{
			foreach (int iIndex in new ArrayList(m_mapImages.Keys))
			{
				DeleteAt(iIndex);
			}
		}

		/// <summary> Index of the first image with a FileID, -1 when there is none</summary>
		public virtual int GetFileIndexFromFileID(string strFileID)
		{
			return Find(0, strFileID);
		}

		/// <summary> Index of the first image with an ImageTagData, -1 when there is none</summary>
		public virtual int GetFileIndexFromImageTagData(string strImageTagData)
		{
			return Find(1, strImageTagData);
		}

		/// <summary> How many more images of the average size stored fit</summary>
		public virtual int GetRemainingImagesEstimate()
		{
			long lUsed = GetUsedSize();
			long lAverage = m_mapImages.Count == 0 ? NOMINAL_IMAGE_SIZE : Math.Max(1, lUsed / m_mapImages.Count);
			return (int) ((m_lCapacity - lUsed) / lAverage);
		}

		/// <summary> ImageMemoryStatus: empty, full (no more image of the average size fits) or OK</summary>
		public virtual int GetImageMemoryStatus()
		{
			if (m_mapImages.Count == 0)
			{
				return (int) ImageMemoryStatus.Empty;
			}
			return (int) (GetRemainingImagesEstimate() == 0 ? ImageMemoryStatus.Full : ImageMemoryStatus.Ok);
		}

		private int Find(int iField, string strValue)
		{
			foreach (DictionaryEntry objImage in m_mapImages)
			{
				if (((string[])objImage.Value)[iField] == strValue)
				{
					return (int)objImage.Key;
				}
			}
			return -1;
		}

		private string[] GetInfo(int iFileIndex)
		{
			if (!m_mapImages.ContainsKey(iFileIndex))
			{
				throw new PosControlException("No image data exist.", ErrorCode.NoExist);
			}
			return (string[])m_mapImages[iFileIndex];
		}

		private long GetUsedSize()
		{
			long lUsed = 0;
			foreach (int iIndex in m_mapImages.Keys)
			{
				lUsed += new FileInfo(GetImageFile(iIndex)).Length;
			}
			return lUsed;
		}

		private string GetImageFile(int iIndex)
		{
			return Path.Combine(m_strDirectory, iIndex + ".img");
		}

		private string GetInfoFile(int iIndex)
		{
			return Path.Combine(m_strDirectory, iIndex + ".txt");
		}
	}
}
