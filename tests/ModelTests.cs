/*
 * xUnit tests of the models. The first test checks that SetData takes the given result and log
 * lists by reference and advances LastUpdate. The second deserializes a sample user JSON and
 * checks each mapped field, including the array and nested object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xunit;

namespace Obsalin.Tests
{
    public class ModelTests
    {
        [Fact]
        public void SetDataReplacesResultsAndLogsAndMovesLastUpdate()
        {
            var session = new AppSession("indonetwork", "indonetwork.co.id", new AppSettings());
            // Starting at MinValue means any timestamp set by SetData passes the greater-than
            // check.
            session.LastUpdate = DateTime.MinValue;
            var results = new List<Lead> { new Lead() };
            var logs = new List<Log> { new Log() };

            session.SetData(results, logs);

            // Assert.Same requires the very same list instances, not copies.
            Assert.Same(results, session.Results);
            Assert.Same(logs, session.Logs);
            Assert.True(session.LastUpdate > DateTime.MinValue);
        }

        [Fact]
        public void UserJsonGivesItsFields()
        {
            var json = @"{""data"": {""about"": ""Supplier"", ""has_phone"": true, ""id"": 42,
                ""images"": [{}, {}], ""name"": ""Toko Budi"", ""phone"": ""628123"",
                ""showroom_address"": {}, ""verification_status"": ""verified""}}";

            var user = JsonConvert.DeserializeObject<IndonetworkUser>(json).data;

            Assert.Equal(42, user.id);
            Assert.Equal("Toko Budi", user.name);
            Assert.Equal("628123", user.phone);
            Assert.True(user.has_phone);
            // The two empty objects in images still count as two elements.
            Assert.Equal(2, user.images.Length);
            Assert.NotNull(user.showroom_address);
            Assert.Equal("verified", user.verification_status);
        }
    }
}
