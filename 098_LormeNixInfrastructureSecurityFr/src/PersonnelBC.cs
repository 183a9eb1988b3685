/*
 * Static helpers for personnel data. GenerateAlias builds an alias from name initials and a random
 * number. CopyPersonnelInfo copies eight personnel fields from one IPersonnel to another and
 * leaves the target's other members as they were.
 */
using System;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System.Text;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public static class PersonnelBC
	{
		private static readonly Random _aliasRandom = new Random();

		/// <summary>
		/// desired format is concatenation(the first characters of first, middle and last, 4 digits random number)
		/// </summary>
		public static string GenerateAlias(string firstName, string middleName, string lastName)
		{
			var sb = new StringBuilder();

			if (!string.IsNullOrEmpty(firstName))
			{
				sb.Append(Char.ToUpper(firstName[0]));
			}
			if (!string.IsNullOrEmpty(middleName))
			{
				sb.Append(Char.ToUpper(middleName[0]));
			}
			if (!string.IsNullOrEmpty(lastName))
			{
				sb.Append(Char.ToUpper(lastName[0]));
			}

			if (sb.Length > 0)
			{
				int nextRandom;
				// The shared Random is not thread-safe, so calls draw from it under a lock.
				lock (_aliasRandom)
				{
					nextRandom = _aliasRandom.Next(1, 10000);
				}
				// Next(1, 10000) yields 1 to 9999, and D4 pads to four digits: names ann, empty
				// and lee with a draw of 42 give AL0042. With no initials the result is empty and
				// no number is drawn.
				sb.Append(nextRandom.ToString("D4"));
			}

			return sb.ToString();
		}

		public static void CopyPersonnelInfo(IPersonnel source, IPersonnel target)
		{
			target.FirstName = source.FirstName;
			target.MiddleName = source.MiddleName;
			target.LastName = source.LastName;
			target.Suffix = source.Suffix;
			target.JobTitle = source.JobTitle;
			target.PersonnelId = source.PersonnelId;
			target.Alias = source.Alias;
			target.SignatureId = source.SignatureId;
		}
	}
}
