/*
 * Each test logs in through the base class's bridge, seeds rows with Apply and checks one bridge
 * call against what the in-memory server in KactusServer does with it. That server keeps provider
 * rows in a static dictionary that every session and every test shares, so each test uses its own
 * provider name to keep other tests' rows out of its results. Login and company are held per
 * session, so tests that need them call Login first on their own bridge.
 */
namespace KactusServiceClient.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using Xunit;

    /// <summary>One test for each call the bridge offers, through the stand-in server over net.tcp.</summary>
    public class CallTests : ServerTest
    {
        [Fact]
        public void ProgramLoginAcceptsUserAndPasswordAndRefusesAnEmptyPassword()
        {
            object dataOut;
            string error;
            // The server checks only that both items are non-empty strings, then answers 0 and
            // echoes the user as the only output item.
            Assert.Equal(0, Login("ana", "secret", out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal("", error);
            // An empty password fails the server's IsNullOrEmpty check, which answers 1 with its
            // fixed message before any user is stored.
            Assert.Equal(1, Login("ana", "", out dataOut, out error));
            Assert.Equal("User and password are required", error);
        }

        [Fact]
        public void ApplyUpdatesThenGetRecordsReturnsTheRows()
        {
            Login();
            int errorCount, recsOut;
            // The server's AS_ApplyUpdates returns null, and the test expects the bridge to hand
            // that to the COM caller as DBNull.Value.
            Assert.Equal(DBNull.Value, Bridge.AS_ApplyUpdates("Clients", "1;Ana", 0, out errorCount, ref OwnerData));
            Assert.Equal(0, errorCount);
            Apply("Clients", "2;Luis", "3;Eva");
            object parameters = DBNull.Value;
            // Rows are appended in order, so Clients holds 1;Ana, 2;Luis, 3;Eva; an empty
            // CommandText is a prefix of every row, and Count 2 takes the first two, joined with a
            // newline.
            Assert.Equal("1;Ana\n2;Luis", Bridge.AS_GetRecords("Clients", 2, out recsOut, 0, "", ref parameters, ref OwnerData));
            Assert.Equal(2, recsOut);
        }

        [Fact]
        public void GetProviderNamesListsEveryProvider()
        {
            Login();
            Apply("Names1", "a");
            Apply("Names2", "b");
            // Names come back as one newline-joined string, and Contains is used rather than Equal
            // because other tests add providers to the shared dictionary.
            var names = ((string)Bridge.AS_GetProviderNames()).Split('\n');
            Assert.Contains("Names1", names);
            Assert.Contains("Names2", names);
        }

        [Fact]
        public void DataRequestAnswersTheRowsAsked()
        {
            Login();
            Apply("Data", "a", "b", "c");
            // The answer follows stored row order, not the order asked: the server filters its
            // rows with Data.Contains, so asking for c then a gives a then c.
            Assert.Equal("a\nc", Bridge.AS_DataRequest("Data", new object[] { "c", "a" }));
        }

        [Fact]
        public void GetParamsAnswersTheParamsOfTheLastGetRecords()
        {
            Login();
            Apply("Params", "a");
            object parameters = new object[] { "x", 5 };
            // The server keeps the Params of the last AS_GetRecords per provider, and AS_GetParams
            // joins them with newlines, so x and 5 come back as x\n5.
            GetRecords("Params", "", ref parameters);
            Assert.Equal("x\n5", Bridge.AS_GetParams("Params", ref OwnerData));
        }

        [Fact]
        public void RowRequestAnswersTheRowsThatStartWithTheRow()
        {
            Login();
            Apply("Rows", "1;Ana", "2;Luis", "1;Eva");
            // Row works as an ordinal prefix over the stored rows, so 2;Luis drops out and the two
            // matches keep their stored order.
            Assert.Equal("1;Ana\n1;Eva", Bridge.AS_RowRequest("Rows", "1;", 0, ref OwnerData));
        }

        [Fact]
        public void ExecuteRemovesTheRowsAndCountsThem()
        {
            Login();
            Apply("Execute", "a", "b", "a");
            object parameters = null;
            Bridge.AS_Execute("Execute", "a", ref parameters, ref OwnerData);
            // The server removes every row equal to CommandText and writes the RemoveAll count
            // into Params: two a rows give 2, leaving only b.
            Assert.Equal(2, parameters);
            Assert.Equal("b", GetRecords("Execute", "", ref parameters));
        }

        [Fact]
        public void GenericAfterAsignaEmpresaAnswersUserCompanyAndInput()
        {
            Login();
            Bridge.AsignaEmpresa(new object[] { "ACME" });
            object dataOut;
            // Generic answers the input's length, 2 here, and its output starts with the session's
            // user and the company that AsignaEmpresa set on that same session.
            Assert.Equal(2, Bridge.Generic(new object[] { "x", 7 }, out dataOut));
            Assert.Equal(new object[] { "ana", "ACME", "x", 7 }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidorAnswersTheServerDate()
        {
            Login();
            // The value is the server's DateTime.Now, so a minute either way is allowed instead of
            // an exact match.
            Assert.InRange(Bridge.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasReportsTheServerMessageForAnEmptyCode()
        {
            Login();
            Bridge.ActualizarSalidas("NM001");
            // The server throws a FaultException for an empty code, and the test expects the
            // caller to see a COMException with that fault's message.
            var e = Assert.Throws<COMException>(() => Bridge.ActualizarSalidas(""));
            Assert.Equal("A program code is required", e.Message);
        }

        [Fact]
        public void BuscarPathProgramaArregloAnswersOnePathAProgram()
        {
            Login();
            object dataOut;
            Bridge.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "A", "ana", out dataOut);
            // One path per program, in input order, built as type/code/program.
            Assert.Equal(new object[] { "A/ana/NM001", "A/ana/NM002" }, dataOut);
        }

        [Fact]
        public void GenerarRMTCountsItsItems()
        {
            Login();
            // The server answers the number of items it got.
            Assert.Equal(3, Bridge.GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void EjecutarSQLAnswersTheStatementAndItsValues()
        {
            Login();
            object dataOut;
            string error;
            // The server echoes the input as output and reports an error only when the first item
            // is not a non-empty string.
            Assert.Equal(0, Bridge.EjecutarSQL(new object[] { "UPDATE t SET a = ?", 5 }, out dataOut, out error));
            Assert.Equal(new object[] { "UPDATE t SET a = ?", 5 }, dataOut);
        }

        [Fact]
        public void EnviarCorreoRefusesAnAddressWithoutAt()
        {
            Login();
            object dataOut;
            string error;
            // The only check is for an '@' in the first item, and the output holds just that item
            // whether or not the check passes.
            Assert.Equal(0, Bridge.EnviarCorreo(new object[] { "ana@acme.co", "Hi", "Body" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana@acme.co" }, dataOut);
            Assert.Equal(1, Bridge.EnviarCorreo(new object[] { "ana", "Hi", "Body" }, out dataOut, out error));
            Assert.Equal("The address has no '@'", error);
        }
    }
}
