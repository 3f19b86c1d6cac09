/*
 * Declares a callback that maps a list item and a column name to an object.
 */
namespace Ixronex.Common
{
	internal delegate object PresentListItemHandler(object item, string column);
}
