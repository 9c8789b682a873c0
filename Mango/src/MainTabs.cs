/*
 * Holds tab number constants, and only Overview is declared, as 1.
 */
namespace Mango
{
    public static class MainTabs
    {
        public const int Overview = 1;
    }
}
