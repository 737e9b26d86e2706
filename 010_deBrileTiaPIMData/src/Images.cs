/*
 * Provides the folder layout for pictures and converts database IDs to and from short public
 * string IDs. A static constructor builds the paths under PimServer.BaseDir, the list of cache
 * file prefixes, a base-36 converter and an XOR key. SQLIDToID and IDToSQLID use these last two,
 * and each reverses the other because XOR with the same key undoes itself.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core;
	using de.BrileTia.Core.Encryption;
	using de.BrileTia.PIM.Objects;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;

	public static class Images
	{
		public const long InvalidID = 0;
		public static readonly string GTINBildPath;
		public static readonly string LogoPath;
		public static readonly string PicturePath;
		public static readonly string SKUBildPath;
		public static readonly long XORKey;

		private static readonly NumberBaseConverter Converter;

		private static readonly ReadOnlyCollection<string> PossibleCacheImageFileNameBeginnings;

		static Images()
		{
			string path = PimServer.BaseDir;
			PicturePath = Path.Combine(path, "GTINBILD");
			LogoPath = Path.Combine(path, "Logos");
			GTINBildPath = Path.Combine(path, "backup", "gtinBild");
			SKUBildPath = Path.Combine(path, "backup", "skuBild");

			// Cache file names start with "W_" or with an ImageSize name plus "_". They are
			// upper-cased here so IsCacheName can compare them against an upper-cased file name.
			var dimensionList = new List<string>()
			{
				"w_",
			};

			foreach (ImageSize size in System.Enum.GetValues(typeof(ImageSize)))
			{
				dimensionList.Add(size + "_");
			}

			for (int i = 0; i < dimensionList.Count; i++)
			{
				dimensionList[i] = dimensionList[i].ToUpper();
			}
			PossibleCacheImageFileNameBeginnings = dimensionList.AsReadOnly();

			Converter = new NumberBaseConverter(true, NumberBaseConverter.LookupType.Sequence, "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");

			XORKey = GenerateXORKey();
		}

		public static ImageFormat GetImageFormat(this ImageType targetType)
		{
			switch (targetType)
			{
				case ImageType.JPEG:
					return ImageFormat.Jpeg;

				case ImageType.PNG:
					return ImageFormat.Png;

				default:
					throw new ArgumentOutOfRangeException(nameof(targetType));
			}
		}

		public static string GetPath(string id)
		{
			return GetPath(IDToSQLID(id));
		}

		public static string GetPath(long id)
		{
			// Spreads files over two levels of folders. For example, 1234567 gives thousands 1234
			// and the path 1\1234\1234567.
			long thousands = id / 1000;
			return Path.Combine((thousands / 1000).ToString(), thousands.ToString(), id.ToString());
		}

		public static long IDToSQLID(string id)
		{
			if (id == null)
			{
				throw new ArgumentNullException(nameof(id));
			}

			// Drops a file extension, so "ABC.jpg" parses as "ABC". A dot at position 0 is left in
			// place.
			int idx = id.IndexOf('.');
			if (idx > 0)
			{
				id = id.Substring(0, idx);
			}

			if (!Converter.TryParse(id, out long internalID))
			{
				return InvalidID;
			}
			return internalID ^ XORKey;
		}

		public static bool IsCacheName(string path)
		{
			string file = Path.GetFileName(path)?.ToUpper();

			foreach (var p in PossibleCacheImageFileNameBeginnings)
			{
				if (file.StartsWith(p))
				{
					return true;
				}
			}
			// Names without a size prefix still count as cache files when they contain "Watermark"
			// in any case.
			return file.IndexOf("Watermark", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public static string SQLIDToID(long id)
		{
			id ^= XORKey;
			return Converter.ToString(id);
		}

		/// <summary>
		/// Takes the first 8 bytes of the MD5 hash of a fixed string as an Int64 and flips the sign
		/// if it is negative. The key is therefore the same in every run.
		/// </summary>
		private static long GenerateXORKey()
		{
			using (MD5 md5Hash = MD5.Create())
			{
				byte[] input = Encoding.UTF8.GetBytes("Selritia");
				long result = BitConverter.ToInt64(md5Hash.ComputeHash(input), 0);
				if (result < 0)
				{
					result *= -1;
				}

				return result;
			}
		}
	}
}
