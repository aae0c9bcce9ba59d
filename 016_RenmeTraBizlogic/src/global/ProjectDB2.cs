/*
 * Adds a typed POCO_Entity property and a GetCommonDataRow overload that builds a
 * CommonDataRow2<T> from a DataField, using the base class's file path, resource password and
 * extension-based provider.
 */
using Alvorio.Data;

namespace RenmeTra.Bizlogic.@global
{
    public class ProjectDB2<T> : ProjectDB where T : class, new()
    {

        public ProjectDB2(string strProjectFile)
        {
            m_ProjectFile = strProjectFile;
        }

        public T POCO_Entity
        {
            get; set;
        }

        public CommonDataRow2<T> GetCommonDataRow(string TableName, DataField datafield)
        {
            return new CommonDataRow2<T>(TableName, datafield,
                m_ProjectFile,
                m_ProjectPassword,
                DB_ProviderType);
        }



    }
}
