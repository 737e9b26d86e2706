/*
 * Marker attribute for classes, inherited by subclasses and allowed at most once per class.
 */
using System;

namespace de.BrileTia.NetInfoman.Controls {
	[AttributeUsage(AttributeTargets.Class,Inherited = true,AllowMultiple =false)]
	public class AboutButtonAttribute:Attribute {
	}
}
