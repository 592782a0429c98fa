/*
 * Callback type with one object parameter, passed through untyped.
 */
namespace GameFramework
{
	public delegate void OpenCannotShowUICallback(object param);
}
