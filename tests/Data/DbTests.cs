using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Alvorio.Data;
using Xunit;

namespace Tests.Data
{
    public class DbTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "alvorio-data-" + Guid.NewGuid().ToString("N") + ".db3");

        public DbTests()
        {
            new DB(file, "", ProviderType.Sqlite).ExecuteNonQuery(
                "create table TBFiles (ID integer primary key autoincrement, RealName varchar(200), FileType int, isPdfMarked bit, BinFile blob)");
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        public class Entity
        {
            public int ID { get; set; }
            public string RealName { get; set; }
            public int FileType { get; set; }
            public bool isPdfMarked { get; set; }
        }

        [Fact]
        public void Statements_bind_named_positional_and_dictionary_parameters()
        {
            var db = new DB(file, "pwd", ProviderType.Sqlite);
            db.ExecuteNonQuery("insert into TBFiles (RealName, FileType, isPdfMarked, BinFile) values (@RealName, @FileType, @Marked, @Bin)",
                new { RealName = "a'b.pdf", FileType = 3, Marked = true, Bin = new byte[] { 1, 2 } });
            db.ExecuteNonQuery("insert into TBFiles (RealName, FileType, isPdfMarked) values (?, ?, ?)", new { x = "c.pdf", y = 4, z = false });
            db.ExecuteNonQuery("insert into TBFiles (RealName, FileType) values (:RealName, :FileType)",
                new Dictionary<string, string> { { "RealName", "d.pdf" }, { "FileType", "5" } });

            DataView dv = db.ExecuteDataView("select * from TBFiles where RealName=@RealName or FileType>=@FileType order by ID", new { RealName = "a'b.pdf", FileType = 4 });
            Assert.Equal(3, dv.Count);
            Assert.Equal("a'b.pdf", dv[0]["RealName"]);
            Assert.Equal(3, dv[0]["FileType"]);
            Assert.Equal(true, dv[0]["isPdfMarked"]);
            Assert.Equal(new byte[] { 1, 2 }, dv[0]["BinFile"] as byte[]);
            Assert.Equal(false, dv[1]["isPdfMarked"]);
            Assert.Equal(DBNull.Value, dv[2]["isPdfMarked"]);
            dv.RowFilter = "RealName like '%.pdf' and FileType > 3";
            Assert.Equal(2, dv.Count);

            Assert.Equal("c.pdf", db.ExecuteToString("select RealName from TBFiles where FileType=@t", new { t = 4 }));
            Assert.Equal("", db.ExecuteToString("select RealName from TBFiles where FileType=99"));
            Assert.Equal(3, db.ExecuteToInt("select count(*) from TBFiles"));
            db.CloseConn();
        }

        [Fact]
        public void CommonDataRow_inserts_updates_and_inits_a_row()
        {
            var row = new CommonDataRow("TBFiles", "ID", true, file, "", ProviderType.Sqlite);
            row["RealName"] = "x.doc";
            row["FileType"] = 1;
            row["isPdfMarked"] = false;
            row.Insert();
            object id = row.R_KeyField.FieldValue;
            Assert.NotNull(id);

            var db = Connection.GetDataBase(file, "", ProviderType.Sqlite);
            using (var conn = db.CreateConnection())
            {
                conn.Open();
                var second = new CommonDataRow("TBFiles", "RealName", false, file, "", ProviderType.Sqlite, db, conn);
                second["RealName"] = "y.doc";
                second["FileType"] = 2;
                second.Insert();
            }

            var byKey = new CommonDataRow("TBFiles", "ID", true, file, "", ProviderType.Sqlite);
            byKey.R_KeyField.FieldValue = id;
            byKey.Init();
            Assert.Equal("x.doc", byKey["RealName"]);
            byKey["isPdfMarked"] = true;
            Assert.Equal(1, byKey.Update());

            var byField = new CommonDataRow("TBFiles", new Dictionary<string, string> { { "RealName", "y.doc" } }, file, "", ProviderType.Sqlite);
            byField.Init();
            byField["FileType"] = 7;
            byField.Update();

            var typed = new CommonDataRow2<Entity>("TBFiles", new DataField("ID", typeof(string), id), file, "", ProviderType.Sqlite);
            typed.Init();
            Assert.Equal("x.doc", typed.POCO_Entity.RealName);
            Assert.True(typed.POCO_Entity.isPdfMarked);
            Assert.Equal(1, typed.POCO_Entity.FileType);
            Assert.Equal(7, new DB(file).ExecuteToInt("select FileType from TBFiles where RealName='y.doc'"));

            byField.Delete();
            var missing = new CommonDataRow2<Entity>("TBFiles", new DataField("RealName", typeof(string), "y.doc"), file, "", ProviderType.Sqlite);
            missing.Init();
            Assert.Null(missing.POCO_Entity);
        }

        [Fact]
        public void A_bad_statement_throws_and_a_failed_transaction_keeps_nothing()
        {
            var db = new DB(file, "", ProviderType.Sqlite);
            Assert.ThrowsAny<Exception>(() => db.ExecuteDataView("select * from NoSuchTable"));
            var ex = Assert.ThrowsAny<Exception>(() => db.ExecuteSqlTran(new List<string>
            {
                "insert into TBFiles (RealName) values ('kept?')",
                "alter table TBFiles add column RealName text"
            }));
            Assert.Contains("duplicate column", ex.Message);
            Assert.Equal(0, db.ExecuteToInt("select count(*) from TBFiles"));
        }
    }
}
