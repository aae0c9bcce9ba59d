/*
 * Delegate for the IProfile.Changed event, which carries a ProfileChangedArgs.
 */
namespace RenmeTra.Bizlogic.Profile
{
    public delegate void ProfileChangedHandler(object sender, ProfileChangedArgs e);
}
