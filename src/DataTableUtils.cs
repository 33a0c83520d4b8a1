/*
 * Builds a DataTable from a list of objects by reflection. Columns come from the public properties
 * of the first element's runtime type, and each element becomes one row whose values are read by
 * those property names.
 */
namespace LandeNex
{
    using System.Data;
    using System.Reflection;
    using System.Collections.Generic;

    public class DataTableUtils
    {
        public static DataTable convert2Table<T>(List<T> list)
        {

            // Passing an empty name makes the overload below use the parameterless DataTable
            // constructor.
            return convert2Table(list, "");
        }

        public static DataTable convert2Table<T>(List<T> list, string argTableName)
        {
            DataTable dt;
            if (argTableName.Length > 0)
            {
                dt = new DataTable(argTableName);

            }
            else
            {
                dt = new DataTable(); 
            }

            // An empty list yields a table with no columns and no rows.
            if (list.Count > 0)
            {
                PropertyInfo[] propertiesFirst = list[0].GetType().GetProperties();
                List<string> columns = new List<string>();

                foreach (PropertyInfo info in propertiesFirst)
                {

                    // A Nullable property such as int? gets an int column, since DataColumn cannot
                    // take a Nullable type.
                    dt.Columns.Add(info.Name, System.Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType);

                    columns.Add(info.Name);

                }
                object[] values;
                foreach (T item in list)
                {
                    // Values come back in column order, which Rows.Add needs to fill the matching
                    // positions.
                    values = getValues(columns, item);

                    dt.Rows.Add(values);
                }
            }
            return dt;
        }

        private static object[] getValues(List<string> columns, object instance)
        {
            object[] values = new object[columns.Count];

            for (int i = 0; i < values.Length; i++)
            {
                // Each property is looked up by name on this instance's own runtime type.
                PropertyInfo info = instance.GetType().GetProperty(columns[i]);

                values[i] = info.GetValue(instance, null);
            }
            return values;
        }

    }
}
