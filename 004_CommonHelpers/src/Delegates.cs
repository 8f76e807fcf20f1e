/*
 * Declares callback signatures that each take a variable list of untyped arguments. The converter
 * delegates also take one object and return an int, a string or an object. UniversalHandler takes
 * EventArgs first.
 */
namespace CommonHelpers
{
	using System;

	public delegate void ClickHandler(params object[] parameters);

	public delegate int FieldAlarmConverter(object o, params object[] parameters);

	public delegate string FieldValueConverter(object o, params object[] parameters);

	public delegate void KeyHitHandler(params object[] parameters);

	public delegate void LostFocusHandler(params object[] parameters);

	public delegate void SelectionChangedHandler(params object[] parameters);

	public delegate object SendValueConverter(object o, params object[] parameters);

	public delegate void SpinHandler(params object[] parameters);

	public delegate void TextChangedHandler(params object[] parameters);

	public delegate void UniversalHandler(EventArgs e, params object[] parameters);
}
