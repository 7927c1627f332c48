/*
 * Round-trips a Customer through DataContractSerializer while a PropertyChanged handler is
 * attached, checking that ID and Anlagennummer come back, and checks that Settings stores O2ref to
 * one decimal, 10.54 becoming 10.5.
 */
using System.IO;
using System.Runtime.Serialization;
using SM500Lib;
using Xunit;

namespace SM500.Tests
{
    public class DataTests
    {
        [Fact]
        public void CustomerRecordSerializesWithAListenerAttached()
        {
            Customer customer = new Customer { ID = 7, Anlagennummer = "A-12" };
            // An empty handler is enough to make the event non-null during WriteObject.
            customer.PropertyChanged += (s, e) => { };

            DataContractSerializer serializer = new DataContractSerializer(typeof(Customer));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, customer);
            stream.Position = 0;

            Customer copy = (Customer)serializer.ReadObject(stream);
            Assert.Equal(7, copy.ID);
            Assert.Equal("A-12", copy.Anlagennummer);
        }

        [Fact]
        public void SettingsKeepO2refToOneDecimal()
        {
            Settings settings = new Settings { O2ref = 10.54f };
            Assert.Equal(10.5f, settings.O2ref);
        }
    }
}
