/*
 * Checks XmlSerializeUtils round trips through XML strings and files and through byte arrays and
 * data files. It also checks DataTableUtils.convert2Table, which turns a list into a DataTable
 * with one column per property. Customer and Envelope are small serializable types, and Envelope's
 * object-typed field tests a payload whose type is not declared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Xunit;

namespace LandeNex.Tests
{
    [Serializable]
    public class Customer
    {
        public string Name { get; set; }
        public int Branch { get; set; }
        /// <summary>
        /// The nullable date checks that convert2Table types the column as DateTime and stores
        /// DBNull for a null value.
        /// </summary>
        public DateTime? Opened { get; set; }
    }

    [Serializable]
    public class Envelope
    {
        /// <summary>
        /// When this object-typed field holds a Customer, FromBytes cannot read the envelope back
        /// and returns null.
        /// </summary>
        public object Payload;
    }

    public class SerializationTests
    {
        private static Customer Jane()
        {
            return new Customer { Name = "Jane", Branch = 12 };
        }

        [Fact]
        public void ObjectsSurviveXmlStringsAndFiles()
        {
            string lvXml = XmlSerializeUtils.ToXML(Jane());
            Assert.Contains("<Name>Jane</Name>", lvXml);
            Assert.Equal(12, XmlSerializeUtils.From<Customer>(lvXml).Branch);

            string lvFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            XmlSerializeUtils.SerializeXmlStringFile(Jane(), lvFile);
            // Writing again replaces the file, so only the second customer is read back.
            XmlSerializeUtils.SerializeXmlStringFile(new Customer { Name = "Ann" }, lvFile);
            Assert.Equal("Ann", XmlSerializeUtils.DeserializeXmlStringFile<Customer>(lvFile).Name);
            // A Dictionary cannot be serialized, and the failed write leaves the earlier file
            // content unchanged.
            Assert.ThrowsAny<Exception>(() => XmlSerializeUtils.SerializeXmlStringFile(new Dictionary<string, int>(), lvFile));
            Assert.Equal("Ann", XmlSerializeUtils.DeserializeXmlStringFile<Customer>(lvFile).Name);
            File.Delete(lvFile);

            // Reading a file that no longer exists throws a plain Exception.
            Assert.Throws<Exception>(() => XmlSerializeUtils.DeserializeXmlStringFile<Customer>(lvFile));
        }

        [Fact]
        public void ObjectsSurviveBinaryBytesAndFiles()
        {
            byte[] lvBytes = XmlSerializeUtils.ToXMLBytes(Jane());
            Assert.Equal("Jane", XmlSerializeUtils.FromBytes<Customer>(lvBytes).Name);
            // Bytes that do not form a serialized Customer give null instead of an exception.
            Assert.Null(XmlSerializeUtils.FromBytes<Customer>(new byte[] { 1, 2, 3 }));
            Assert.Null(XmlSerializeUtils.FromBytes<Envelope>(XmlSerializeUtils.ToXMLBytes(new Envelope { Payload = Jane() })));

            string lvFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            // SerializeXmlDataFile reports success as true, and DeserializeXmlDataFile throws a
            // plain Exception once the file is gone.
            Assert.True(XmlSerializeUtils.SerializeXmlDataFile(lvFile, Jane()));
            Assert.Equal(12, XmlSerializeUtils.DeserializeXmlDataFile<Customer>(lvFile).Branch);
            File.Delete(lvFile);

            Assert.Throws<Exception>(() => XmlSerializeUtils.DeserializeXmlDataFile<Customer>(lvFile));
        }

        [Fact]
        public void AListBecomesADataTable()
        {
            DataTable lvTable = DataTableUtils.convert2Table(new List<Customer> { Jane(), new Customer { Name = "Ann", Branch = 3 } }, "Customers");

            Assert.Equal("Customers", lvTable.TableName);
            Assert.Equal(typeof(int), lvTable.Columns["Branch"].DataType);
            Assert.Equal(typeof(DateTime), lvTable.Columns["Opened"].DataType);
            Assert.Equal(DBNull.Value, lvTable.Rows[0]["Opened"]);
            Assert.Equal(2, lvTable.Rows.Count);
            Assert.Equal("Ann", lvTable.Rows[1]["Name"]);
            // An empty list gives a table with no columns, and the table name argument can be left
            // out.
            Assert.Empty(DataTableUtils.convert2Table(new List<Customer>()).Columns);
        }
    }
}
