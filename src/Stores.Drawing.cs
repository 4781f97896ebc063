/*
 * The namespace three files name with using; it holds nothing.
 */
namespace Stores.Drawing {
}
