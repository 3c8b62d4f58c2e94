using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	/// <summary>
	/// Base class for all OSCOP object types.
	/// </summary>
	public abstract class DatabaseObjectBase
	{
        #region Member Variables

        private DataTable m_valueTable    = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value table
        /// </summary>
        public DataTable Values {
            get { return m_valueTable; }
            set { m_valueTable = value; }
        }

        #endregion

        /// <summary>
        /// Loads a database object's attributes.
        /// </summary>
        /// <returns>A value table containing the attributes.</returns>
	    public virtual DataTable Load(long id)
        {
            return null;
        }

        /// <summary>
        /// Stores an object in database.
        /// </summary>
        /// <param name="id">Database Object Id. For stores of new objects
        /// id will be greater than zero if store is successful.</param>
        /// <param name="table">Database Object attribute table</param>
        public virtual void Store(ref long id, DataTable table)
        {
        }

        /// <summary>
        /// Deletes a database object.
        /// </summary>
        /// <param name="id">Database Object Id.</param>
        public virtual void Delete(long id)
        {
        }

        /// <summary>
        /// Directory function for elementary objects (e.g.: channel, 
        /// busbar, etc)
        /// </summary>
        /// <param name="parentType">Type of the parent object</param>
        /// <param name="parentId">Id of the parent object</param>
        /// <returns>A list of attribute tables, one per object</returns>
        public virtual ArrayList LoadDirectory(
            ObjectType parentType,
            long parentId
            )
        {
            return new ArrayList();
        }

        /// <summary>
        /// Maps an object type to the class that handles it. Both substation types share one class.
        /// Any unlisted type throws, so a new type needs its own case here.
        /// </summary>
        public static DatabaseObjectBase CreateDatabaseObject(
            ObjectType type)
        {
            switch (type)
            {
                case ObjectType.PSDGroupChannel:
                    return new AnalogChannel();

                case ObjectType.PSDTopologyBusBar:
                    return new Busbar();

                case ObjectType.PSDGroupDau:
                    return new Dau();

                case ObjectType.PSDGroupDevice:
                    return new Device();

                case ObjectType.PSDTopologyFeeder:
                    return new Feeder();

                case ObjectType.PSDGroupDauGroup:
                    return new Group();

                case ObjectType.PSDGroupLine:
                    return new Line();

                case ObjectType.PSDGroupNetwork:
                    return new Network();

                case ObjectType.PSDGroupStation:
                case ObjectType.PSDConfigStation:
                    return new Substation();

                default:
                    throw new Exception("Illegal DatabaseObject type!");
            }
        }

        /// <summary>
        /// Fills a directory filter for this object's class and for the parent it is listed under.
        /// A packed parentId is split the same way the child classes pack their ids.
        /// </summary>
        public void SetFilter(
            ref OsDat.StructOS_FILTER filter, 
            ObjectType parentType,
            long parentId)
        {
            // group_id starts at -1, and only a GROUP parent overwrites it below.
            filter.group_id = -1;

            // Checks the exact runtime type, so a subclass of Busbar or Feeder would not get an
            // element type.
            if (this.GetType() == typeof(Busbar))
            {
                filter.element_type =
                    OsDat.EnumOS_SUBSTATION_ELEMENT_TYPE.BusbarElement;
            }

            if (this.GetType() == typeof(Feeder))
            {
                filter.element_type =
                    OsDat.EnumOS_SUBSTATION_ELEMENT_TYPE.FeederElement;
            }

            if (this.GetType() == typeof(Device))
            {
                filter.device_type = 19;
            }

            switch (parentType)
            {
                case ObjectType.PSDTopologyBusBar:
                    // Under a busbar, feeders filter on busbar_id and every other class filters on
                    // element_id.
                    if (this.GetType() == typeof(Feeder))
                        filter.busbar_id =
                            (int)parentId;
                    else
                        filter.element_id =
                            (int)parentId;
                    break;

                // A DAU parent id carries dau_id in the low 16 bits and device_id in the next 16.
                // For example, 131075 gives dau 3 and device 2.
                case ObjectType.PSDGroupDau:
                    filter.dau_id =
                        (short)(parentId & 0xFFFF);
                    filter.device_id =
                        (short)((parentId >> 16) & 0xFFFF);
                    break;

                // A group parent id is packed the same way as a DAU id, with group_id in the low
                // 16 bits.
                case ObjectType.PSDGroupDauGroup:
                    filter.group_id =
                        (short)(parentId & 0xFFFF);
                    filter.device_id =
                        (short)((parentId >> 16) & 0xFFFF);
                    break;

                // A device parent id is the plain device number, not a packed value.
                case ObjectType.PSDGroupDevice:
                    filter.device_id =
                        (short)parentId;
                    break;

                case ObjectType.PSDTopologyFeeder:
                    filter.element_id =
                        (int)parentId;
                    break;

                case ObjectType.PSDGroupNetwork:
                    filter.network_id =
                        (int)parentId;
                    break;

                case ObjectType.PSDGroupStation:
                case ObjectType.PSDConfigStation:
                    filter.substation_id =
                        (int)parentId;
                    break;
            }

        }
	}
}
