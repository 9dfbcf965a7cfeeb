/*
 * Assigns each face a front and back material index from its material labels. Each Update method
 * first compares the label case-insensitively with the string from q.zn and, on a match, stores
 * index 0. Otherwise it scans the wall book list kept by the constructor and stores the matching
 * position plus one. If neither matches, it throws ArgumentException. The list is kept by
 * reference, so later changes to it show up in lookups.
 */
using System.Collections.Generic;
using System;
namespace EASE.Base.EASE4
{
	public class FaceMaterialIndicesUpdater
	{
		private const string AbsorberLabel = "ABSORBER";
		private readonly List<IBook> wallBookPages;
		/// <summary>
		/// Rejects a null list or any null entry present at this point; entries added to the list
		/// afterwards are not checked.
		/// </summary>
		public FaceMaterialIndicesUpdater(List<IBook> wallBookPages)
		{
			if (wallBookPages == null)
			{
				throw new ArgumentNullException();
			}
			foreach (IBook book in wallBookPages)
			{
				if (book == null)
				{
					throw new ArgumentNullException();
				}
			}
			this.wallBookPages = wallBookPages;
		}
		public void UpdateFrontIndex(IFace face)
		{
			FaceMaterialIndicesUpdater.CheckFace(face);
			if (FaceMaterialIndicesUpdater.TryUpdateFrontAbsorber(face))
			{
				return;
			}
			if (this.TryUpdateFrontFromBook(face))
			{
				return;
			}
			throw new ArgumentException(EASE.Base.EASE4.q.zn(1557));
		}
		public void UpdateBackIndex(IFace face)
		{
			FaceMaterialIndicesUpdater.CheckFace(face);
			if (FaceMaterialIndicesUpdater.TryUpdateBackAbsorber(face))
			{
				return;
			}
			if (this.TryUpdateBackFromBook(face))
			{
				return;
			}
			throw new ArgumentException(EASE.Base.EASE4.q.zn(1783));
		}
		/// <summary>
		/// The first case-insensitive match wins, so with duplicate labels the earliest page is
		/// used. Indices are 1-based: a label on the third page (i = 2) gives 3, which leaves 0 for
		/// the q.zn match.
		/// </summary>
		private bool TryUpdateFrontFromBook(IFace face)
		{
			for (int i = 0; i < this.wallBookPages.Count; i++)
			{
				if (this.wallBookPages[i].Label.Equals(face.FrontWallMaterialLabel, StringComparison.OrdinalIgnoreCase))
				{
					face.FrontWallMaterialIndex = i + 1;
					return true;
				}
			}
			return false;
		}
		private static bool TryUpdateFrontAbsorber(IFace face)
		{
			if (EASE.Base.EASE4.q.zn(1736).Equals(face.FrontWallMaterialLabel, StringComparison.OrdinalIgnoreCase))
			{
				face.FrontWallMaterialIndex = 0;
				return true;
			}
			return false;
		}
		private bool TryUpdateBackFromBook(IFace face)
		{
			for (int i = 0; i < this.wallBookPages.Count; i++)
			{
				if (this.wallBookPages[i].Label.Equals(face.BackWallMaterialLabel, StringComparison.OrdinalIgnoreCase))
				{
					face.BackWallMaterialIndex = i + 1;
					return true;
				}
			}
			return false;
		}
		private static bool TryUpdateBackAbsorber(IFace face)
		{
			if (EASE.Base.EASE4.q.zn(1729).Equals(face.BackWallMaterialLabel, StringComparison.OrdinalIgnoreCase))
			{
				face.BackWallMaterialIndex = 0;
				return true;
			}
			return false;
		}
		private static void CheckFace(IFace face)
		{
			if (face == null)
			{
				throw new ArgumentNullException();
			}
		}
	}
}
