/*
 * Stores a product picture file under a path derived from the variation's GTIN or SKU. It places a
 * hard link, a symbolic link or a copy there, in that order of preference. One Create overload
 * takes the supplier, variation and picture directly. The other loads them by picture ID with a
 * joined MySQL query mapped into DataRow and then calls the first. The Result value reports which
 * case happened.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core;
	using de.BrileTia.Core.Collections;
	using de.BrileTia.Core.Mapper;
	using de.BrileTia.Data;
	using de.BrileTia.Data.SQL.Builder;
	using de.BrileTia.PIM.Objects;
	using MySql.Data.MySqlClient;
	using System;
	using System.Data;
	using System.IO;
	using System.Text;

	public static class ImageBackupHelper
	{
		/// <summary>
		/// Maps one joined result record into three separate objects, so the query must return the
		/// columns of all three.
		/// </summary>
		public class DataRow : MappableObject
		{
			public LieferantBase Lieferant { get; } = new LieferantBase();
			public VariationPicture Picture { get; } = new VariationPicture();
			public ArtikelVariation Variation { get; } = new ArtikelVariation();

			public override void Map(IDataRecord dataRecord, MapConversionFlags flags)
			{
				Picture.Map(dataRecord, flags);
				Variation.Map(dataRecord, flags);
				Lieferant.Map(dataRecord, flags);
			}
		}

		public enum Result
		{
			Error,
			Exists,
			Symlink,
			Hardlink,
			Copy,
		}

		/// <summary>
		/// Each read builds a new builder, so adding a where clause to one does not change later
		/// reads. The inner joins return only pictures whose variation, article and supplier all
		/// exist.
		/// </summary>
		public static SelectBuilder BaseSelectBuilder
		{
			get
			{
				return new SelectBuilder
				{
					Fields = new FieldCollection
					{
						FieldCollection.FromMappableObject<VariationPicture>(nameof(VariationPicture.ID), nameof(VariationPicture.Name), nameof(VariationPicture.Type), nameof(VariationPicture.IstHauptbild)),
						FieldCollection.FromMappableObject<ArtikelVariation>(nameof(ArtikelVariation.GTIN), nameof(ArtikelVariation.SKU), nameof(ArtikelVariation.ID)),
						FieldCollection.FromMappableObject<Lieferant>(nameof(Lieferant.ID), nameof(Lieferant.Kurzname), nameof(Lieferant.Name)),
					},
					From = new JoinBuilder()
					{
						Left = new JoinBuilder()
						{
							Left = JoinBuilder.FromMappableRelation<VariationPicture, ArtikelVariation>(),
							Join = Join.Inner,
							Right = TableName.FromMappableObject<ArtikelBase>(),
							On = On.FromMappableRelation<ArtikelVariation, Artikel>(),
						},
						Join = Join.Inner,
						Right = TableName.FromMappableObject<Lieferant>(),
						On = On.FromMappableRelation<Lieferant, Artikel>(),
					},
				};
			}
		}

		public static Result Create(string source, LieferantBase lieferant, ArtikelVariationBase variation, VariationPicture picture)
		{
			return Create(source, lieferant, variation, picture, out _);
		}

		/// <summary>
		/// Returns Error with a null path when the variation has neither a GTIN nor a non-blank
		/// SKU. Returns Exists without writing anything when the target file is already there.
		/// </summary>
		public static Result Create(string source, LieferantBase lieferant, ArtikelVariationBase variation, VariationPicture picture, out string targetFilePath)
		{
			var identifier = new StringBuilder();
			string targetDir;
			if (variation.GTIN.HasValue)
			{
				// The GTIN is padded to 13 digits and its first 7 digits form a subfolder. For
				// example, 12345 becomes 0000000012345 and is stored under 0000000\0000000012345.
				var gtinstr = variation.GTIN.ToString().PadLeft(13, '0');
				targetDir = Path.Combine(Images.GTINBildPath, gtinstr.Substring(0, 7), gtinstr);
				identifier.Append(gtinstr);
			}
			else if (!string.IsNullOrWhiteSpace(variation.SKU))
			{
				targetDir = Path.Combine(Images.SKUBildPath, lieferant.ToString(MerkmalStringFormat.TitleCase), variation.SKU);
				identifier.Append(variation.SKU);
			}
			else
			{
				targetFilePath = null;
				return Result.Error;
			}
			// The main picture is named by its GTIN or SKU alone. Other pictures get "_" plus
			// their name, with one leading underscore dropped, or their ID when the name is blank.
			if (!picture.IstHauptbild)
			{
				identifier.Append('_');
				var pictureName = picture.Name;
				if (!string.IsNullOrWhiteSpace(pictureName) && pictureName.StartsWith("_"))
				{
					pictureName = pictureName.Substring(1);
				}

				if (!string.IsNullOrWhiteSpace(pictureName))
				{
					identifier.Append(pictureName);
				}
				else
				{
					identifier.Append(picture.ID);
				}
			}

			// picture.Type must have a value, because reading Value on an empty nullable throws.
			identifier.Append(picture.Type.Value.GetFileExtension());

			targetFilePath = Path.Combine(targetDir, identifier.ToString());

			if (File.Exists(targetFilePath))
			{
				return Result.Exists;
			}

			// Creates the target folder, since the link and copy calls need it to exist.
			Directory.CreateDirectory(targetDir);
			// The file is checked again after each link call, and the code falls back to the next
			// method when no file appears.
			if (CreateHardLink(targetFilePath, source, IntPtr.Zero))
			{
				if (File.Exists(targetFilePath))
				{
					return Result.Hardlink;
				}
			}

			if (CreateSymbolicLink(targetFilePath, source, IntPtr.Zero))
			{
				if (File.Exists(targetFilePath))
				{
					return Result.Symlink;
				}
			}

			// The last fallback is a real copy, used when neither link produced a file.
			File.Copy(source, targetFilePath);
			return Result.Copy;
		}

		public static Result Create(string source, long imageID)
		{
			var select = BaseSelectBuilder;
			select
				.GetWhereAsAnd()
				.Add(FieldValueComparer.FromMappableObject<VariationPicture>(nameof(VariationPicture.ID), Operator.Equal, imageID));

			var result = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteMapSingle<DataRow>((string)select);

			// No matching row, or a picture without a joined variation or supplier, ends as Error.
			if (result == null)
			{
				return Result.Error;
			}

			return ImageBackupHelper.Create(source, result.Lieferant, result.Variation, result.Picture);
		}

		/// <summary>
		/// Win32 argument order: first the new link path, then the existing file.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Kernel32.dll", SetLastError = false, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		static extern bool CreateHardLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);

		[System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern bool CreateSymbolicLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);
	}
}
