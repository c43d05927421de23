/*
 * Names the confirmation dialog kinds, and Base is the only member.
 */
namespace Syvitix
{
    public enum DialogConfirmName
    {
        Base
    }
}
