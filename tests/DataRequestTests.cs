/*
 * Runs DataRequest queries against a ProtocolServer that replies with one fixed JSON answer. Each
 * test then checks both what was sent (path, key header and arguments) and how the answer's rows
 * become scalars or Role objects. Each server lives inside a using block, so its listener is
 * closed when the test ends.
 */
using Common;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class DataRequestTests
    {
        /// <summary>
        /// The answer has two rows, and the second row's STATUS is null. The entity test relies on
        /// that row to check a nullable property.
        /// </summary>
        private const string Answer = @"{""status"":""success"",""message"":null,""data"":{""columnCount"":3,
            ""columnNames"":[""ID"",""ROLE_NAME"",""STATUS""],
            ""columnMeta"":[{""name"":""ID"",""javaType"":""java.lang.Integer"",""idx"":1},{""name"":""ROLE_NAME"",""javaType"":""java.lang.String"",""idx"":2},{""name"":""STATUS"",""javaType"":""java.lang.Integer"",""idx"":3}],
            ""data"":[[3,""管理员"",1],[5,""只读"",null]]}}";

        /// <summary>
        /// Column names such as ROLE_NAME are matched to properties such as RoleName, as the entity
        /// test asserts.
        /// </summary>
        public class Role
        {
            public int Id { get; set; }
            public string RoleName { get; set; }
            public int? Status { get; set; }
        }

        private static DataRequest Request(ProtocolServer server)
        {
            // Points the request at the server's freshly chosen local port.
            return new DataRequest { URL = server.Url, Key = "admin", Secret = "p w" };
        }

        [Fact]
        public void QueryListOfScalarTakesTheFirstColumn()
        {
            using (var server = new ProtocolServer(Answer))
            {
                List<int?> ids = Request(server).QueryList<int?>("select id from t_role where status = ?", new object[] { 1 });

                Assert.Equal(new int?[] { 3, 5 }, ids);
                Assert.Equal("/data", server.Path);
                Assert.Equal("admin", server.Key);
                // Query arguments travel in the JSON body as an args array.
                Assert.Contains("\"args\":[1]", server.Body);
            }
        }

        [Fact]
        public void QueryListOfEntityMapsColumnNamesToProperties()
        {
            using (var server = new ProtocolServer(Answer))
            {
                List<Role> roles = Request(server).QueryList<Role>("select id, role_name from t_role");

                Assert.Equal(2, roles.Count);
                Assert.Equal(5, roles[1].Id);
                Assert.Equal("只读", roles[1].RoleName);
                // Status is filled even though the SQL does not select it, because the mapping
                // follows the columns in the server's answer, not the query text.
                Assert.Equal(1, roles[0].Status);
                Assert.Null(roles[1].Status);
            }
        }
    }
}
