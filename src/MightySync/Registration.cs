using System;
using Microsoft.Win32;

namespace MightySync
{
	/// <summary>
	/// The trial: seven days counted from the first use, which is recorded in the current user's
	/// registry. DaysLeft is 65261 only for a licensed copy.
	/// </summary>
	public static class Registration
	{
		private const string KeyName = @"Software\MightySync";
		private const string FirstUseValue = "FirstUse";
		private const int TrialDays = 7;

		private static int iDaysLeft = 0;

		/// <summary>
		/// 7 on the day of the first use, then one less each day: 0 is the last day and below 0
		/// the trial is over.
		/// </summary>
		public static int DaysLeft
		{
			get { return iDaysLeft; }
		}

		/// <summary>
		/// Records today as the first use unless a first use is recorded, then counts the days
		/// left from it.
		/// </summary>
		public static void FirstUse()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName);
			string firstUse = (string)key.GetValue(FirstUseValue);
			if (firstUse == null)
			{
				firstUse = DateTime.Today.ToString("yyyy-MM-dd");
				key.SetValue(FirstUseValue, firstUse);
			}
			key.Close();

			DateTime first = DateTime.ParseExact(firstUse, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
			iDaysLeft = TrialDays - (DateTime.Today - first).Days;
		}

		/// <summary>
		/// Looks for a licence. No licence format is known to this program, so none is ever found
		/// and the trial stays in force.
		/// </summary>
		public static bool FindLicense()
		{
			return false;
		}

		/// <summary>
		/// Forgets the recorded first use; the next start counts the trial from that day.
		/// </summary>
		public static void ResetTrial()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName, true);
			if (key != null)
			{
				key.DeleteValue(FirstUseValue, false);
				key.Close();
			}
		}

		/// <summary>
		/// Works out the trial state without asking the user anything.
		/// </summary>
		public static void SkipVerification()
		{
			FirstUse();
			FindLicense();
		}
	}
}
