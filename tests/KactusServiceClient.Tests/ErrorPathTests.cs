/*
 * Checks how the bridge turns server faults, unusual argument shapes and a dropped link into
 * answers for a COM caller. RestartServer closes the host and opens it again on the same port,
 * which ends every session while the static rows survive, so a test can drop the link at a chosen
 * point. Some calls are expected to log in again and repeat themselves; others to fail with a
 * message ending in the Inactivity text.
 */
namespace KactusServiceClient.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using Xunit;

    /// <summary>The rules that the bridge's error paths rest on.</summary>
    public class ErrorPathTests : ServerTest
    {
        /// <summary>
        /// Text that a failure on a dropped link is expected to end with.
        /// </summary>
        const string Inactivity = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        [Fact]
        public void FaultsReachTheCallerAsComExceptionsWithTheFaultMessage()
        {
            object dataOut;
            // Before any login, the server's CheckLogin faults, and its text is expected as the
            // COMException message.
            Assert.Equal("Not logged in", Assert.Throws<COMException>(() => Bridge.Generic(new object[] { "x" }, out dataOut)).Message);
            Login();
            object parameters = DBNull.Value;
            // An unknown provider name faults in the server's Rows lookup.
            Assert.Equal("Unknown provider Nobody", Assert.Throws<COMException>(() => GetRecords("Nobody", "", ref parameters)).Message);
        }

        [Fact]
        public void GetRecordsShapesParamsAndCommandText()
        {
            Login();
            Apply("Shapes", "a", "b");
            object parameters = DBNull.Value;
            // The expected a\nb means that the null CommandText reaches the server's StartsWith
            // filter as a prefix that both rows match.
            Assert.Equal("a\nb", GetRecords("Shapes", null, ref parameters));
            // Params given as DBNull are expected back as an empty string, and AS_GetParams then
            // answers empty, so whatever reached the server joins to nothing.
            Assert.Equal("", parameters);
            Assert.Equal("", Bridge.AS_GetParams("Shapes", ref OwnerData));
            parameters = 5;
            GetRecords("Shapes", "", ref parameters);
            Assert.Equal("", parameters);
            // A single non-array value is expected to reach the server as a one-item list, which
            // AS_GetParams joins to 5, while the ref parameter still comes back empty.
            Assert.Equal("5", Bridge.AS_GetParams("Shapes", ref OwnerData));
        }

        [Fact]
        public void DataRequestAndGenericSendDBNullAsOneEmptyItemAndRefuseOtherValues()
        {
            Login();
            Apply("Casts", "a");
            object dataOut;
            Assert.Equal(1, Bridge.Generic(DBNull.Value, out dataOut));
            // DBNull is expected to arrive as one empty item: the count is 1, and the output is
            // the user, this session's still-empty company, then that item.
            Assert.Equal(new object[] { "ana", "", "" }, dataOut);
            // One empty item matches no stored row, so the answer is empty.
            Assert.Equal("", Bridge.AS_DataRequest("Casts", DBNull.Value));
            // A plain number is neither an array nor DBNull, so Generic and AS_DataRequest are
            // expected to let the cast fail, while BuscarPathProgramaArreglo is expected to report
            // it as a COMException.
            Assert.Throws<InvalidCastException>(() => Bridge.Generic(5, out dataOut));
            Assert.Throws<InvalidCastException>(() => Bridge.AS_DataRequest("Casts", 5));
            Assert.Throws<COMException>(() => Bridge.BuscarPathProgramaArreglo(5, "", "A", "ana", out dataOut));
        }

        [Fact]
        public void GetRecordsApplyUpdatesAndEjecutarSQLLogInAgainAfterADroppedLink()
        {
            Login();
            Apply("Reconnect", "a");
            RestartServer();
            object parameters = DBNull.Value;
            // The restart ended the session, so AS_GetRecords is expected to log in again and
            // repeat the call; row a is still there because the server's dictionary is static.
            Assert.Equal("a", GetRecords("Reconnect", "", ref parameters));
            RestartServer();
            int errorCount;
            Assert.Equal(DBNull.Value, Bridge.AS_ApplyUpdates("Reconnect", "b", 0, out errorCount, ref OwnerData));
            RestartServer();
            object dataOut;
            string error;
            // A non-empty statement answers 0 once the call is repeated after the new login, and
            // the final read shows that rows a and b survive all three restarts.
            Assert.Equal(0, Bridge.EjecutarSQL(new object[] { "DELETE FROM t" }, out dataOut, out error));
            Assert.Equal("a\nb", GetRecords("Reconnect", "", ref parameters));
        }

        /// <summary>Replaces the dead channel, logs in, then drops that session too.</summary>
        void DropNewSession()
        {
            Bridge.Set_Appserver("localhost", Port.ToString());
            // The new login makes the next call fail on the dropped session, not on CheckLogin's
            // fault for a session that never logged in.
            Login();
            RestartServer();
        }

        [Fact]
        public void OtherCallsReportADroppedLink()
        {
            object dataOut;
            string error;
            Login();
            RestartServer();
            // Generic is not repeated after a new login; its message is expected to end with the
            // Inactivity text.
            Assert.EndsWith(Inactivity, Assert.Throws<COMException>(() => Bridge.Generic(new object[] { "x" }, out dataOut)).Message);
            DropNewSession();
            Assert.EndsWith(Inactivity, Assert.Throws<COMException>(() => Bridge.AS_DataRequest("Any", new object[] { "x" })).Message);
            DropNewSession();
            // Here the whole message is fixed: the TimeoutException type name, two spaces, then
            // the Inactivity text.
            Assert.Equal(typeof(TimeoutException).FullName + "  " + Inactivity, Assert.Throws<COMException>(() => Bridge.BuscarFechaServidor()).Message);
            DropNewSession();
            // ProgramLogin on a dropped session is expected to answer 0 with dataOut set to 0 and
            // a non-empty error rather than throw.
            Assert.Equal(0, Login("ana", "secret", out dataOut, out error));
            Assert.Equal(0, dataOut);
            Assert.NotEmpty(error);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            // A bridge that never got Set_Appserver is expected to dispose without throwing.
            new ComServiceBridge().Dispose();
            Login();
            Bridge.Dispose();
            // Once Dispose has closed the channel, the next call is expected to fail as a
            // COMException.
            Assert.Throws<COMException>(() => Bridge.BuscarFechaServidor());
        }
    }
}
