using System;
using System.Collections.Generic;
using System.IO;
using RenmeTra.Bizlogic.Util.Extensions;
using Xunit;

namespace Tests.UtilExtensions
{
    public class UtilExtensionsTests
    {
        /// <summary>
        /// GetTempFileName creates the file on disk, so every path made here must be deleted in the
        /// finally block below.
        /// </summary>
        private static string WriteTemp(byte[] bytes)
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void FileSignatures_TellWordAndZlibFromOtherFiles()
        {
            var doc = WriteTemp(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, 0, 0 });   // OLE2 .doc
            var docx = WriteTemp(new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0x00, 0x06, 0x00 });        // zip (.docx)
            var html = WriteTemp(System.Text.Encoding.UTF8.GetBytes("<html><body>x</body></html>"));
            // length-prefixed zlib stream (4-byte little-endian size, then 78 9C)
            var zlib = WriteTemp(new byte[] { 0x10, 0x27, 0x00, 0x00, 0x78, 0x9C, 0x63, 0x60 });
            // One byte is shorter than any signature, so both checks must return false on it
            // rather than read past the end.
            var tiny = WriteTemp(new byte[] { 0xD0 });
            try
            {
                Assert.True(doc.IsWord());
                Assert.True(docx.IsWord());
                Assert.False(html.IsWord());
                Assert.False(tiny.IsWord());
                // This path is never created, and IsWord is expected to return false for a missing
                // file instead of throwing.
                Assert.False(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".doc").IsWord());

                Assert.True(zlib.IsZlibFile());
                Assert.False(docx.IsZlibFile());
                Assert.False(tiny.IsZlibFile());
                // IsZlibFile is expected to return false when the byte array is null.
                Assert.False(((byte[])null).IsZlibFile());
            }
            finally
            {
                foreach (var f in new[] { doc, docx, html, zlib, tiny }) File.Delete(f);
            }
        }

        public class Item
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public decimal? Price { get; set; }
            public int Hidden { get; set; }
        }

        [Fact]
        public void ListToDataTable_KeepsMappedColumnsUnderTheirHeaders()
        {
            var list = new List<Item>
            {
                new Item { Code = "010101", Name = "挖土方", Price = 12.5m, Hidden = 7 },
                new Item { Code = "010102", Name = null, Price = null, Hidden = 8 },
            };
            // An empty header keeps the property name as the column name; Hidden is not in the
            // map, so it gets no column.
            var dt = list.ConvertToDataTable(new Dictionary<string, string> { { "Code", "编码" }, { "Name", "名称" }, { "Price", "" } });

            Assert.Equal(new[] { "编码", "名称", "Price" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName, dt.Columns[2].ColumnName });
            Assert.Equal(3, dt.Columns.Count);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("挖土方", dt.Rows[0]["名称"]);
            // The decimal is compared as text, so "12.5" assumes a current culture that uses '.'
            // as the decimal separator.
            Assert.Equal("12.5", dt.Rows[0]["Price"].ToString());
            // Null property values come back as DBNull.Value, not null.
            Assert.Equal(DBNull.Value, dt.Rows[1]["名称"]);
            Assert.Equal(DBNull.Value, dt.Rows[1]["Price"]);
        }
    }
}
