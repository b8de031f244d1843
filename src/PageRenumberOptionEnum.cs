/*
 * Three renumbering choices; Never is the zero value an unset field takes.
 */
namespace SAS
{
    public enum PageRenumberOptionEnum
    {
        Never,
        Always,
        WhenConfirmed
    }
}
