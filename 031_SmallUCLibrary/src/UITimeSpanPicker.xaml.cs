using System;
using System.Windows;

namespace SmallUCLibrary
{
	/// <summary>
	/// イベント通知用クラス
	/// </summary>
	public class TimeValueChangedEventArgs : EventArgs
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="newintvalue">int型換算変更後の値</param>
		/// <param name="newtimespan">TimeSpan型変更後の値</param>
		public TimeValueChangedEventArgs(int newintvalue, TimeSpan newtimespan)
		{
			// Both values are fixed here and exposed read-only, so handlers cannot change the
			// value being reported.
			_newintvalue = newintvalue;
			_newtimespan = newtimespan;
		}

		#region publicプロパティ

		/// <summary>
		/// int型換算変更後の値
		/// </summary>
		public int NewIntValue
		{
			get
			{
				return _newintvalue;
			}
		}

		/// <summary>
		/// TimeSpan型変更後の値
		/// </summary>
		public TimeSpan NewTimeSpan
		{
			get
			{
				return _newtimespan;
			}
		}

		#endregion

		#region メンバ変数

		private int _newintvalue;

		private TimeSpan _newtimespan;

		#endregion
	}
}
