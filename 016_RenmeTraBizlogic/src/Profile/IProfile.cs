/*
 * Defines a settings store of named entries grouped into sections. A read-only view offers typed
 * getters with fallback defaults and DataSet export. The writable profile adds setters, removal, a
 * ReadOnly flag, cloning and Changing/Changed events.
 */
using System;
using System.Data;

namespace RenmeTra.Bizlogic.Profile
{
    public interface IProfile : IReadOnlyProfile, ICloneable
    {
        /// <summary>
        /// Uses ProfileChangingHandler, which receives a ProfileChangingArgs.
        /// </summary>
        event ProfileChangingHandler Changing;

        event ProfileChangedHandler Changed;

        string Name { get; set; }

        string DefaultName { get; }

        bool ReadOnly { get; set; }

        void SetValue(string section, string entry, object value);

        void RemoveEntry(string section, string entry);

        void RemoveSection(string section);

        void SetDataSet(DataSet ds);

        /// <summary>
        /// Returns the read-only interface, so callers of the copy get no setters or events.
        /// </summary>
        IReadOnlyProfile CloneReadOnly();
    }

    public interface IReadOnlyProfile : ICloneable
    {
        string Name { get; }

        object GetValue(string section, string entry);

        string GetValue(string section, string entry, string defaultValue);

        int GetValue(string section, string entry, int defaultValue);

        double GetValue(string section, string entry, double defaultValue);

        bool GetValue(string section, string entry, bool defaultValue);

        bool HasEntry(string section, string entry);

        bool HasSection(string section);

        string[] GetEntryNames(string section);

        string[] GetSectionNames();

        DataSet GetDataSet();
    }
}
