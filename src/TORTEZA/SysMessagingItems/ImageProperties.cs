/*
 * Holds image metadata (pixel width and height, bit depth, capture date and resolution values)
 * alongside the file metadata inherited from MetaDataProperties. The properties are plain
 * field-backed accessors with no validation, so any value, including zero or negative sizes, is
 * stored as given. Clone copies the inherited file values and the image values from another
 * ImageProperties into this instance, and throws for any other argument type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace TORTEZA.SysMessagingItems
{
	///<summary>
	///This class contains the extra properties found in an image.
	///e.g. Width, Height, Bit Depth, Resolution etc.
	///</summary>
	[Serializable]
	public class ImageProperties : MetaDataProperties
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ImageProperties()
		{
		}

		#region Properties
		/// <summary>
		/// These backing fields are hidden from the debugger's variable windows, so only the public
		/// properties appear there.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 width;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 height;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 bitDepth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime dateTaken;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float horizontalResolution;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float verticalResolution;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float resolution;


		public int Width { get { return width; } set { width = value; } }
		public int Height { get { return height; } set { height = value; } }
		public int BitDepth { get { return bitDepth; } set { bitDepth = value; } }
		public DateTime DateTaken { get { return dateTaken; } set { dateTaken = value; } }
		public float HorizontalResolution { get { return horizontalResolution; } set { horizontalResolution = value; } }
		public float VerticalResolution { get { return verticalResolution; } set { verticalResolution = value; } }
		public float Resolution { get { return resolution; } set { resolution = value; } }
		#endregion

		/// <summary>
		/// Clone MetaDataProperties using base class.
		/// This function will copy MetaDataProperties value to 
		/// current object.
		/// </summary>
		public override bool Clone(object p_MetaDataProperties)
		{
			try
			{
				// A null argument fails this check just like any other type, so both reach the
				// exception below; subclasses of ImageProperties pass.
				if(p_MetaDataProperties is ImageProperties)
				{
					ImageProperties MetaDataProperties = p_MetaDataProperties as ImageProperties;
					this.Extension = MetaDataProperties.Extension;
					this.FileName=MetaDataProperties.FileName;
					this.IsHidden=MetaDataProperties.IsHidden;
					this.IsReadOnly=MetaDataProperties.IsReadOnly;
					this.LastAccessTimeDate=MetaDataProperties.LastAccessTimeDate;
					this.LastModifiedDate=MetaDataProperties.LastModifiedDate;
					// The entries are copied into a new dictionary instead of sharing the
					// source's, so later edits to either object's extra properties do not affect
					// the other.
					this.m_ExtraProperty = new Dictionary<string, string>(MetaDataProperties.m_ExtraProperty);
					this.Size=MetaDataProperties.Size;
					this.Attributes=MetaDataProperties.Attributes;
					this.AttchmentType=MetaDataProperties.AttchmentType;
					this.CreationDate=MetaDataProperties.CreationDate;
					// Each image value goes through its plain setter, so it is taken exactly as
					// stored in the source, with no conversion or checks.
					this.Width=MetaDataProperties.Width;
					this.Height=MetaDataProperties.Height;
					this.BitDepth=MetaDataProperties.BitDepth;
					this.DateTaken=MetaDataProperties.DateTaken;
					this.HorizontalResolution=MetaDataProperties.HorizontalResolution;
					this.VerticalResolution=MetaDataProperties.VerticalResolution;
					this.Resolution=MetaDataProperties.Resolution;
					this.FileAttributes=MetaDataProperties.FileAttributes;
					this.Type=MetaDataProperties.Type;
					this.IsArchive=MetaDataProperties.IsArchive;
				}
				else
				{
					throw new Exception("metaDataProperties type is not matching.");
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return false;
		}
	}
}
