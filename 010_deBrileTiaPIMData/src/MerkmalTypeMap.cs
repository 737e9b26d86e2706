/*
 * Maps the fixed core MERKMALTYPE values to their database type IDs and back, using two arrays
 * built once in the static constructor. toID is indexed by the enum's integer value and has 12
 * slots, and unmapped slots hold 0. toType is indexed by database ID and sized to the largest ID
 * plus one. The named properties and GetCoreTypeIDs read from toID.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core;
	using de.BrileTia.Infoman.DBA;
	using de.BrileTia.PIM.Objects;
	using System.Collections.Generic;
	using System.Linq;

	public static class MerkmalTypeMap
	{
		static MerkmalTypeMap()
		{
			var typeIDs = new Dictionary<MERKMALTYPE, long>()
			{
				{ MERKMALTYPE.Hauptgruppe, 2 },
				{ MERKMALTYPE.Artikelgruppe, 3 },
				{ MERKMALTYPE.Serie, 1 },
				{ MERKMALTYPE.Label, 4 },
				{ MERKMALTYPE.Material, 5 },
				{ MERKMALTYPE.Color, 6 },
				{ MERKMALTYPE.Size, 7 },
				{ MERKMALTYPE.Saison, 8 },
			};

			toID = new long[12];
			foreach (var kv in typeIDs)
			{
				toID[(int)kv.Key] = kv.Value;
			}

			// The largest ID is 8, so toType has 9 slots. Slot 0 holds no mapping and keeps the
			// enum's default value.
			toType = new MERKMALTYPE[typeIDs.Select(i => i.Value).Max() + 1];
			foreach (var kv in typeIDs)
			{
				toType[kv.Value] = kv.Key;
			}
		}

		public static long Farbe
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Color);
			}
		}

		public static long Größe
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Size);
			}
		}

		public static long Hauptgruppe
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Hauptgruppe);
			}
		}

		public static long Label
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Label);
			}
		}

		public static long Material
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Material);
			}
		}

		public static long Saison
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Saison);
			}
		}

		public static long Serie
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Serie);
			}
		}

		public static long Warengruppe
		{
			get
			{
				return GetTypeID(MERKMALTYPE.Artikelgruppe);
			}
		}

		/// <summary>
		/// Skips the 0 slots and returns the eight IDs in the order of their enum values.
		/// </summary>
		public static List<long> GetCoreTypeIDs()
		{
			var result = new List<long>();
			for (int i = 0; i < toID.Length; i++)
			{
				if (toID[i] != 0)
				{
					result.Add(toID[i]);
				}
			}
			return result;
		}

		public static MERKMALTYPE GetTypeByID(long id)
		{
			// IDs outside 0 to 8 throw IndexOutOfRangeException.
			return toType[id];
		}

		public static long GetTypeID(MERKMALTYPE type)
		{
			// Enum values not in the dictionary return 0. Values of 12 or more throw.
			return toID[(int)type];
		}

		public static bool IsCoreType(long id)
		{
			for (int i = 0; i < toID.Length; i++)
			{
				if (toID[i] == id)
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsCoreType(this MerkmalTypeBase mmtype)
		{
			return IsCoreType(mmtype.ID);
		}

		private static readonly long[] toID;
		private static readonly MERKMALTYPE[] toType;
	}
}
