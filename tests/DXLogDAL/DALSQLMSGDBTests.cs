using System;
using System.IO;
using DXLogDAL;
using Xunit;

namespace Tests.DXLogDAL
{
    public class DALSQLMSGDBTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void SavedDefaultMessagesAreReadBack()
        {
            DALSQLMSGDB db = new DALSQLMSGDB(_dir);
            db.SaveMSG("CQWWCW", "MSG_1", "CQ {MYCALL} TEST");
            db.SaveMSG("CQWWCW", "MSG_SP_2", "{MYCALL}");
            db.SaveMSG("CQWWCW", "MSG_1", "TEST {MYCALL}");
            db.SaveMSG("IARU", "MSG_1", "CQ IARU");
            DALMSG msg = db.GetMSGList("CQWWCW");
            db.Close();

            Assert.Equal("CQWWCW", msg.ContestName);
            Assert.Equal("TEST {MYCALL}", msg.CWMessage1);
            Assert.Equal("{MYCALL}", msg.SP_CWMessage2);
            Assert.Equal("", msg.CWMessage2);
        }

        [Fact]
        public void ACorruptMessageFileIsRecreated()
        {
            File.WriteAllText(Path.Combine(_dir, "DefMsgs.sdb"), "this is no database");
            DALSQLMSGDB db = new DALSQLMSGDB(_dir);
            Assert.Null(db.GetMSGList("CQWWCW"));
            db.SaveMSG("CQWWCW", "MSG_2", "5NN");
            Assert.Equal("5NN", db.GetMSGList("CQWWCW").CWMessage2);
            db.Close();
        }
    }
}
