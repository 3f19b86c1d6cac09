/*
 * Declares the handler signature for events that carry SelectEventArgs.
 */
namespace Ixronex.Common
{
	internal delegate void SelectEventHandler(object sender, SelectEventArgs e);
}
