// Stand-in for the ArabicSupport plug-in, which the game only names in a using directive.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
    }
}
