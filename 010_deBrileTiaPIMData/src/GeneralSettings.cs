/*
 * Holds application settings as a serializable object; every property setter stores the value
 * first and then raises a change notification through NotifyBase, so listeners see the new value.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core.UI;
	using System;
	using System.Threading;

	[Serializable]
	public class GeneralSettings : NotifyBase
	{
		public bool BetaUpdates
		{
			get { return _BetaUpdates; }
			set { _BetaUpdates = value; RaisePropertyChanged("BetaUpdates"); }
		}
		public long? DefaultLandID
		{
			get { return _DefaultLandID; }
			set { _DefaultLandID = value; RaisePropertyChanged("DefaultLandID"); }
		}
		public bool EanableSeriasFeature
		{
			get { return _EanableSeriasFeature; }
			set { _EanableSeriasFeature = value; RaisePropertyChanged("EanableSeriasFeature"); }
		}
		public bool ShowDBInfoOnStartup
		{
			get { return _ShowDBInfoOnStartup; }
			set { _ShowDBInfoOnStartup = value; RaisePropertyChanged("ShowDBInfoOnStartup"); }
		}
		public string UILanguage
		{
			get
			{
				// An unset or empty language is filled on first read from the current thread
				// culture's two-letter code, for example "de". This fill does not raise a
				// notification.
				if (string.IsNullOrEmpty(_UILanguage))
				{
					_UILanguage = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
				}
				return _UILanguage;
			}
			set { _UILanguage = value; RaisePropertyChanged("UILanguage"); }
		}
		private bool _BetaUpdates;
		private long? _DefaultLandID;
		private bool _EanableSeriasFeature;
		/// <summary>
		/// Starts as true, so the startup database info shows until it is turned off.
		/// </summary>
		private bool _ShowDBInfoOnStartup = true;
		private string _UILanguage;
	}
}
