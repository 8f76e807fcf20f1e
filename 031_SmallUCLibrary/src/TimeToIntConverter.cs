/*
 * Converts between four bound integer parts (days, hours, minutes and seconds at indices 0, 2, 4
 * and 6) and one total-seconds count. ConvertBack reverses this, giving each part to a pair of
 * slots and passing the original value to slot 8.
 */
using System;
using System.Windows.Data;

namespace SmallUCLibrary
{
	class TimeToIntConverter : IMultiValueConverter
	{
		#region IMultiValueConverter メンバ

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only the even indices are checked, because only they are read.
			if (values != null
				&& values[0] != null
				&& values[2] != null
				&& values[4] != null
				&& values[6] != null)
			{
				int rslt;
				int d1 = (int)values[0];
				int d2 = (int)values[2];
				int d3 = (int)values[4];
				int d4 = (int)values[6];
				// For example, 1, 2, 3 and 4 give 86400 + 7200 + 180 + 4 = 93784.
				rslt	= (int)d1 * 86400
						+ (int)d2 * 3600
						+ (int)d3 * 60
						+ (int)d4;

				return System.Convert.ChangeType(rslt, targetType);
			}

			// This is an int 0, not converted to targetType.
			return 0;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			object[] rslt = new object[9];

			if (value != null)
			{
				int d;
				int hh, mm, ss, z;

				d = int.Parse(value as string);
				// Tracing 93784 back gives z = 1, hh = 2, mm = 3 and ss = 4.
				z = d / 86400;
				hh = d % 86400 / 3600;
				mm = d % 3600 / 60;
				ss = d % 60;

				rslt[0] = System.Convert.ChangeType(z, targetTypes[0]);
				rslt[1] = System.Convert.ChangeType(z, targetTypes[1]);
				rslt[2] = System.Convert.ChangeType(hh, targetTypes[2]);
				rslt[3] = System.Convert.ChangeType(hh, targetTypes[3]);
				rslt[4] = System.Convert.ChangeType(mm, targetTypes[4]);
				rslt[5] = System.Convert.ChangeType(mm, targetTypes[5]);
				rslt[6] = System.Convert.ChangeType(ss, targetTypes[6]);
				rslt[7] = System.Convert.ChangeType(ss, targetTypes[7]);
				rslt[8] = System.Convert.ChangeType(value, targetTypes[8]);

				return rslt;
			}
			return null;
		}

		#endregion
	}
}
