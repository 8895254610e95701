using System;
using System.Data;
using System.Globalization;
using SharpKml.Dom;
using KML;
using System.Collections.Generic;


//Note:
//Cloud Explorer handles schema modification
//Server does not need to handle schema modification as long as
//The following columns are maintained. ATTENTION only those are changeable
///          Name ( max 64 chars for now, more than that boot off Cloud Explorer.
//           Value ( should not exceed 64K chars-otherwise chopped off by Cloud explorer)
/// CAUTION ////We cannot change the names of placemark_tables, the columns
/// 
/// However the GIS side would appreciate it if we avoid MODIFYING the schema, 
/// meaning remove or add new fields( the values, you can remove ) 
/// unless we all agree on a new schema change
/// 
/// 
namespace GISRecorder2
{
    /// <summary>
    /// Writes a placemark as an XML DataSet of Name/Value rows for exchange.
    /// </summary>
    class ecomstransmit
    {
       
        /// <summary>
        /// Row order is fixed: Version, ActionOnReceipt, Status, DBtype, Placename, Currentschema,
        /// Nopositions, LLA0 to LLAn-1, NoDataItems, then one row per data item.
        /// </summary>
        public static void WritePlacemarktoXMLFile(gistype dbtype, string DBname, CoordinateCollection CordC, List<KMLdata> data, string filename)
        {
            //This is the table which holds the data
            DataSet outputds = new DataSet();
            DataTable dt = new DataTable("placemark_table");

            DataColumn dc;
            // Create new DataColumn, set DataType, ColumnName and add to DataTable.    
            dc = new DataColumn("Name", Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Value", Type.GetType("System.String"));
            dt.Columns.Add(dc);
            add_config(dt, "Version", "1.00");
            add_config(dt, "ActionOnReceipt", "None");
            string status = "New";
            add_config(dt, "Status", status);


            // Any gistype other than line or area is written as Point.
            string DBtype = "Point";
            switch (dbtype)
            {
                case gistype.linear:
                    DBtype = "Line";
                    break;
                case gistype.point:
                    DBtype = "Point";
                    break;
                case gistype.area:
                    DBtype = "Polygon";
                    break;
            }
            add_config(dt, "DBtype", DBtype);
            add_config(dt, "Placename", DBname);
            string sch_name = "unknown";
            add_config(dt, "Currentschema", sch_name);


            add_config(dt, "Nopositions", CordC.Count.ToString());
            
            int count = 0;
            string posn = "";
            // Position rows are numbered from 0, so with Nopositions = 3 the rows are LLA0, LLA1
            // and LLA2.
            foreach (SharpKml.Base.Vector cd in CordC)
            {
                posn = "LLA" + Convert.ToString(count).Trim();
                add_config(dt, posn, CSVoutput(cd));
                count++;
                
            }

            add_config(dt, "NoDataItems", data.Count.ToString());
            if (data.Count > 0)
            {
                foreach (KMLdata kd in data)
                {

                    add_config(dt, kd.name, kd.value);
                }
            }

            outputds.Tables.Add(dt);
            // The schema is written inline, so a reader needs no separate .xsd file.
            outputds.WriteXml(filename, XmlWriteMode.WriteSchema);
        }
/// <summary>
/// Appends a Name/Value row by column position; returns false if adding the row throws.
/// </summary>
private static bool add_config(DataTable dt, string name, string data)
{
    try
    {
        DataRow dr = dt.NewRow();

        dr[0] = name;
        dr[1] = data;
        dt.Rows.Add(dr);
    }
    catch
    {
        return false;
    }

    return true;

}
        /// <summary>
        /// Writes longitude, latitude, altitude in that order with the invariant culture, so the
        /// decimal point is always '.'; a missing altitude is written as 0.000.
        /// </summary>
        public static string CSVoutput(SharpKml.Base.Vector V)
        {
            return V.Longitude.ToString("F13", CultureInfo.InvariantCulture) + "," + V.Latitude.ToString("F14", CultureInfo.InvariantCulture) + "," + V.Altitude.GetValueOrDefault().ToString("F3", CultureInfo.InvariantCulture);

        }
    }
}
