/*
 * Delegate for the IProfile.Changing event, which carries a ProfileChangingArgs.
 */
namespace RenmeTra.Bizlogic.Profile
{
    public delegate void ProfileChangingHandler(object sender, ProfileChangingArgs e);
}
