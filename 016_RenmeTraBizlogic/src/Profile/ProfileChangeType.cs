/*
 * Lists a kind of change per mutating member of IProfile, with Other for anything else.
 */
namespace RenmeTra.Bizlogic.Profile
{
    public enum ProfileChangeType
    {
        Name,
        ReadOnly,
        SetValue,
        RemoveEntry,
        RemoveSection,
        Other
    }
}
