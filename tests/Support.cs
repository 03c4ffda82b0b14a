using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using BelveNex.Constructs.v11;
using Xunit;

namespace BelveNex.Revisions.Tests
{
	/// <summary>
	/// Calls the library as its caller does: two packages, a GetRecord look-up of the test's own,
	/// and RevisionManager.GetDifferences.
	/// </summary>
	internal static class Support
	{
		/// <summary>
		/// Compares two revisions. records is what the caller's GetRecord finds by ID.
		/// </summary>
		public static List<Difference> Compare(AutomationConstruct first, AutomationConstruct second, PackageConstruct1100 firstPackage = null, PackageConstruct1100 secondPackage = null, params AutomationConstruct[] records)
		{
			var manager = new RevisionManager
			{
				GetRecord = (id, type) => records.FirstOrDefault(r => r.ID == id)
			};
			return manager.GetDifferences(first, firstPackage ?? new PackageConstruct1100(), second, secondPackage ?? new PackageConstruct1100());
		}

		/// <summary>
		/// The one difference whose description holds every given text.
		/// </summary>
		public static Difference Single(List<Difference> differences, params string[] texts)
		{
			return Assert.Single(differences, d => d.Description != null && texts.All(t => d.Description.Contains(t)));
		}

		/// <summary>
		/// A string table entry as stored (formats and the labels the library uses unchanged).
		/// </summary>
		public static string Text(string table, string key)
		{
			string text = new ResourceManager("BelveNex.Resources." + table + ".R", typeof(RevisionManager).Assembly).GetString(key);
			Assert.False(string.IsNullOrEmpty(text), table + "." + key);
			return text;
		}

		/// <summary>
		/// A label from one of the library's string tables (e.g. "Triggers.Email", "AuthType"),
		/// with the mnemonic underscores, apostrophes and trailing colon dropped as the library
		/// drops them.
		/// </summary>
		public static string Label(string table, string key)
		{
			return Text(table, key).Replace("_", "").Replace("'", "").TrimEnd(':');
		}

		/// <summary>
		/// A readable sentence: every placeholder filled, no key name left.
		/// </summary>
		public static void Readable(Difference difference)
		{
			Assert.False(string.IsNullOrWhiteSpace(difference.Description));
			Assert.DoesNotContain("{", difference.Description);
		}
	}
}
