/*
 * Converts lines between native OsDat structures and attribute DataTables, and a line's sections
 * between a native directory and the inherited Values table. Load gets the line and its sections
 * in one native call, refills Values from the sections, then builds the line table from the
 * template. Store converts the table first, which may clamp the id, then converts Values into a
 * section directory stamped with that id, and stores both in one native call. LoadDirectory lists
 * lines through the same Structure2Table but leaves Values alone. Native failures and conversion
 * errors all surface as generic exceptions.
 */
using System;
using System.Data;
using System.Collections;

using Siemens.EVDAVIO.Sicam.PSD.Common;

using OS = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat;
using OsDat = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
    /// <summary>
    /// Maps a line and its list of sections; sections travel through the inherited Values table,
    /// not the attribute table.
    /// </summary>
    public class Line : DatabaseObjectBase
    {
        public override DataTable Load(long id)
        {
            OsDat.StructOS_LINE osLine = new OsDat.StructOS_LINE ();
            OsDat.StructOS_DIRECTORY osDirectory =
                new OsDat.StructOS_DIRECTORY();

            // The id is narrowed to int, so only its low 32 bits reach the native call.
            osLine.line_id = (int) id;

            // One call fills both the line and its section directory; the directory is read only
            // after the status check passes.
            short result = OS.loadLine(ref osLine, ref osDirectory);
            if (result != 0)
            {
                throw new System.Exception("Error on loading a line!");
            }

            // Replaces Values with the loaded sections before the line table is built, so Values
            // always matches the last loaded line.
            Directory2Values(osDirectory);

            // The returned table holds only the line attributes; callers read the sections from
            // Values, which Directory2Values has just replaced.
            return Structure2Table(osLine);
        }

        /// <summary>
        /// Store sends whatever rows Values holds at call time, so Values must already contain this
        /// line's sections, for example from a Load of the same id with later edits.
        /// </summary>
        public override void Store(ref long id, DataTable table)
        {
            OsDat.StructOS_LINE osLine =
                Table2Structure(ref id, table);

            // Sections are stamped with the id as adjusted by Table2Structure, so a negative id
            // becomes 0 here too.
            OsDat.StructOS_DIRECTORY osDirectory =
                Values2Directory(id);

            // Line and sections go to the native store together; if it fails, the caller's id may
            // already have been set to 0 by Table2Structure.
            short result = OS.storeLine(ref osLine, ref osDirectory);
            if (result != 0)
            {
                throw new System.Exception("Error on storing a line!");
            }

            // Writes back the id the native store reported, so a caller that passed 0 or a
            // negative id receives the assigned one.
            id = osLine.line_id;
        }

        public override void Delete(long id)
        {
            // Only the low 32 bits of the id are sent; a nonzero status throws without the native
            // code.
            short result = OS.deleteLine((int)id);
            if (result != 0)
            {
                throw new System.Exception("Error on deleting a line!");
            }
        }

        public override ArrayList LoadDirectory(ObjectType parentType, long parentId)
        {
            OsDat.StructOS_DIRECTORY osDirectory = new OsDat.StructOS_DIRECTORY();

            SetFilter(ref osDirectory.filter, parentType, parentId);

            short result = OS.loadLineDir(ref osDirectory);
            if (result != 0)
            {
                throw new System.Exception("Error on loading a line directory!");
            }

            ArrayList arrayList = new ArrayList();
            OsDat.StructOS_LINE osLine = new OsDat.StructOS_LINE();

            // The short index caps the walk at 32767 lines even if nCountElements is larger.
            for (short index = 0; index < osDirectory.nCountElements; index++)
            {
                // getAt overwrites the one reused structure before each conversion; the first
                // failed element discards the tables built so far.
                if (OS.getAt(ref osDirectory, index, ref osLine) == false)
                {
                    throw new System.Exception("Error on loading a line directory element!");
                }

                // Only line attributes are converted here; listing lines never changes Values.
                DataTable dataTable = Structure2Table(osLine);

                arrayList.Add(dataTable);
            }

            return arrayList;
        }

        private DataTable Structure2Table(OsDat.StructOS_LINE osLine)
        {
            try
            {
                // Starting from the default line table keeps the template values for attributes
                // not set below.
                DataTable dataTable = Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateAttributeTable();

                Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateDefaultLine(dataTable);

                AttributeTable attributeTable =
                    new AttributeTable(dataTable);

                attributeTable.SetValue("folderName", "attributeValue", osLine.line_name);
                attributeTable.SetValue("folderNameId", "attributeValue", osLine.line_id.ToString());
                attributeTable.SetValue("networkId", "attributeValue", osLine.network_id.ToString());
                attributeTable.SetValue("leftFeederId", "attributeValue", osLine.left_feeder_id.ToString());
                attributeTable.SetValue("rightFeederId", "attributeValue", osLine.right_feeder_id.ToString());

                // Only 1 means a double line; every other native value is shown and stored as
                // "No"/0.
                if (osLine.double_line == 1)
                {
                    attributeTable.SetValue("doubleLine", "attributeValue", "Yes");
                }
                else
                {
                    attributeTable.SetValue("doubleLine", "attributeValue", "No");
                }

                return dataTable;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a line structure! " + exception.Message);
            }
        }

        private OsDat.StructOS_LINE Table2Structure(ref long id, DataTable dataTable)
        {
            try
            {
                AttributeTable attributeTable =
                    new AttributeTable(dataTable);

                OsDat.StructOS_LINE osLine =
                    new OsDat.StructOS_LINE();

                // A non-numeric id attribute makes Convert throw, and the catch below rewraps it
                // as a conversion error.
                osLine.line_name =
                    Convert.ToString(attributeTable.GetValue("folderName", "attributeValue"));
                osLine.network_id =
                    Convert.ToInt32(attributeTable.GetValue("networkId", "attributeValue"));
                osLine.left_feeder_id =
                    Convert.ToInt32(attributeTable.GetValue("leftFeederId", "attributeValue"));
                osLine.right_feeder_id =
                    Convert.ToInt32(attributeTable.GetValue("rightFeederId", "attributeValue"));

                // The comparison is exact and case-sensitive, so "yes" or "YES" is stored as 0,
                // the same as "No".
                if ("Yes".Equals(attributeTable.GetValue("doubleLine", "attributeValue").ToString ()))
                {
                    osLine.double_line = 1;
                }
                else
                {
                    osLine.double_line = 0;
                }

                // Clamping to 0 changes the caller's id through ref before the sections are built.
                if (id < 0)
                {
                    id = 0;
                }

                // Narrowed to int, so only the low 32 bits of the id are kept.
                osLine.line_id = (int) id;

               return osLine;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a line table! " + exception.Message);
            }
        }

        private void Directory2Values(OsDat.StructOS_DIRECTORY osDirectory)
        {
            // Values is replaced before the loop, so an element that fails partway leaves Values
            // holding only the sections converted before it.
            try
            {
                // Starts from a fresh default section table, dropping sections from any earlier
                // line.
                Values = Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateDefaultSectionTable();
                OsDat.StructOS_SECTION osSection = new OsDat.StructOS_SECTION();

                for (short index = 0; index < osDirectory.nCountElements; index++)
                {
                    if (OS.getAt(ref osDirectory, index, ref osSection) == false)
                    {
                        throw new System.Exception("Error on loading a section directory element!");
                    }

                    // NewRow takes the columns of the default section table; any column name below
                    // that the table lacks throws and is rewrapped.
                    DataRow row = Values.NewRow();

                    row ["SegmentName"] = osSection.section_name;
                    // Native ordinals are zero-based; the table shows them one-based, e.g. ordinal
                    // 0 becomes segment 1.
                    row ["SegmentNumber"] = (osSection.ordinal + 1).ToString();
                    // ValueId mirrors SegmentNumber; Values2Directory reads only SegmentNumber, so
                    // ValueId is never sent back.
                    row ["ValueId"] = (osSection.ordinal + 1).ToString();
                    // Type codes are stored as strings and the electrical values in their native
                    // numeric types; Values2Directory converts both back with Convert.
                    row ["SegmentTypeId"] = osSection.section_type.ToString ();
                    row ["SegmentLength"] = osSection.length;
                    row ["ModalTransformationId"] = osSection.modal_transformation.ToString ();
                    row ["SegmentR0"] = osSection.r0;
                    row ["SegmentR1"] = osSection.r1;
                    row ["SegmentR2"] = osSection.r2;
                    row ["SegmentL0"] = osSection.l0;
                    row ["SegmentL1"] = osSection.l1;
                    row ["SegmentL2"] = osSection.l2;
                    row ["SegmentC0"] = osSection.c0;
                    row ["SegmentC1"] = osSection.c1;
                    row ["SegmentC2"] = osSection.c2;
                    // Only the low 15 bits of the flag field are shown; the top bit is lost when
                    // the row is stored back.
                    row ["SegmentInputMode"] = (osSection.flag_field & 0x7FFF);
                    row ["SegmentR0m"] = osSection.r_coupling;
                    row ["SegmentL0m"] = osSection.l_coupling;

                    // Rows are added in directory order, not sorted by ordinal.
                    Values.Rows.Add(row);
                }
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a section structure! " + exception.Message);
            }
        }

        /// <summary>
        /// Builds a native section list from Values; Values must hold the columns written by
        /// Directory2Values.
        /// </summary>
        private OsDat.StructOS_DIRECTORY Values2Directory(long lineID)
        {
            try
            {
                OsDat.StructOS_DIRECTORY osDirectory =
                    new OsDat.StructOS_DIRECTORY();

                OS.initDir(ref osDirectory);

                // More than 32767 rows wrap the short count.
                short count = (short) Values.Rows.Count;

                // One structure is reused; each row overwrites the fields set below before setAt
                // is called with it.
                OsDat.StructOS_SECTION osSection =
                    new OsDat.StructOS_SECTION();

                // The directory is sized to one section structure per row before any setAt call.
                if (OS.setSize(ref osDirectory, (short)System.Runtime.InteropServices.Marshal.SizeOf(osSection), count) ==
                    false)
                {
                    throw new System.Exception("Error on allocating a section list!");
                }

                // The index is the row position, not the segment number, so sections go in table
                // order; a first row with SegmentNumber 3 puts ordinal 2 at position 0.
                for (short index = 0; index < count; index++)
                {
                    // A row marked deleted but not yet accepted is still in Rows, and reading its
                    // fields throws, which the catch below rewraps.
                    DataRow row = Values.Rows[index];

                    // Every section is stamped with the line's id, narrowed to int.
                    osSection.line_id = (int) lineID;
                    osSection.section_name = Convert.ToString(row["SegmentName"]);
                    // Converts the one-based segment number back to the zero-based ordinal;
                    // segment 1 becomes 0.
                    osSection.ordinal = (short) (Convert.ToInt16(row["SegmentNumber"]) - 1);
                    // Type codes written as strings by Directory2Values are parsed back to Int16
                    // here; a value outside the Int16 range overflows.
                    osSection.section_type = Convert.ToInt16 (row ["SegmentTypeId"]);
                    osSection.modal_transformation = Convert.ToInt16(row["ModalTransformationId"]);
                    osSection.length = Convert.ToSingle(row["SegmentLength"]);
                    osSection.r0 = Convert.ToSingle(row["SegmentR0"]);
                    osSection.r1 = Convert.ToSingle(row["SegmentR1"]);
                    osSection.r2 = Convert.ToSingle(row["SegmentR2"]);
                    osSection.l0 = Convert.ToSingle(row["SegmentL0"]);
                    osSection.l1 = Convert.ToSingle(row["SegmentL1"]);
                    osSection.l2 = Convert.ToSingle(row["SegmentL2"]);
                    osSection.c0 = Convert.ToSingle(row["SegmentC0"]);
                    osSection.c1 = Convert.ToSingle(row["SegmentC1"]);
                    osSection.c2 = Convert.ToSingle(row["SegmentC2"]);
                    // ToUInt16 rejects negative or over-65535 input mode values with an overflow.
                    osSection.flag_field = Convert.ToUInt16(row["SegmentInputMode"]);
                    osSection.r_coupling = Convert.ToSingle(row["SegmentR0m"]);
                    osSection.l_coupling = Convert.ToSingle(row["SegmentL0m"]);
                   
                    // A failed insert stops the loop, and the partly filled directory is discarded
                    // with the exception.
                    if (OS.setAt(ref osDirectory, index, ref osSection) == false)
                    {
                        throw new System.Exception("Error on inserting a section!");
                    }
                }

                // Store passes this directory to storeLine together with the line structure.
                return osDirectory;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a line section table! " + exception.Message);
            }
        }
    }
}
