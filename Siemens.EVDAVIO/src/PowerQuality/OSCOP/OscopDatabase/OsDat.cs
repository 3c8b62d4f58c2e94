namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Each nested struct is Sequential with Pack=1, so fields sit back to back with no padding.
    /// The native library reads them by byte offset. Reordering, removing or resizing any field
    /// shifts every field after it and corrupts data on both sides of the call.
    /// </summary>
    public class OsDat {
        
        /// <summary>
        ///load device and specific device </summary>
        public const int OS_LOAD_DEVICE = 32768;
        
        /// <summary>
        ///load recording and event </summary>
        public const int OS_LOAD_RECORDING = 524288;
        
        /// <summary>
        ///load channel recordings </summary>
        public const int OS_LOAD_CHANNEL_RECORDING = 1048576;
        
        /// <summary>
        ///load additional data of one single item, e.g. all  channels of dau, all dau of group, ... </summary>
        public const int OS_LOAD_DATA = 2;
        
        /// <summary>
        ///<para type="description">load additional assignment information of one single item. </para>
        ///<para type="description">e.g. group assigned to protection device, group and protection device assigned to substation element, ... </para>
        ///</summary>
        public const int OS_LOAD_ASSIGNMENT = 1;
        
        /// <summary>
        ///return value of every call that succeeded </summary>
        public const short DB_OK = 0;
        
        /// <summary>
        ///load flags of a recording directory: the description of each recording only </summary>
        public const int BESCHR = 0;
        
        /// <summary>
        ///<para type="description">connect to Oscop database (login),                  </para>
        ///<para type="description">this functions has to be called before any other ! </para>
        ///</summary>
        /// <returns>
        ///true: connection ok   </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="connect_db", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short connect_db();
        
        /// <summary>
        ///<para type="description">disconnect from Oscop database (logout),                </para>
        ///<para type="description">this functions has to be called before programm end ! </para>
        ///</summary>
        /// <returns>
        ///true: connection ok </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="disconnect_db", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short disconnect_db();
        
        /// <summary>
        ///<para type="description">If any command or set of command is multiple executed (i.e. the same command was executed    </para>
        ///<para type="description">before without any commit or rollback) then the subsequent commands are treated as a transaction.  </para>
        ///<para type="description">This means that the execution of all commands of a transaction is deferred until the function    </para>
        ///<para type="description"><see cref="OscopDatabase.save_db"/> or <see cref="OscopDatabase.restore_db"/> is called.    </para>
        ///<para type="description">If a function successfully returns (EN_OS_ERROR_NO_ERROR) within a transaction, the semantic of failure is determined   </para>
        ///<para type="description">by the affected database. If inconsistent input data are detected or if it is not   </para>
        ///<para type="description">possible to execute the command, the command is ignored. Otherwise it is scheduled for later execution.   </para>
        ///<para type="description">When a transaction is ended by <see cref="OscopDatabase.restore_db"/> or <see cref="OscopDatabase.save_db"/>    </para>
        ///<para type="description">with EN_OS_RESTORE, the commands are ignored, in case of EN_OS_SAVE, each command is communicated to    </para>
        ///<para type="description">the database. If an error is detected during the database access, the command is ignored.    </para>
        ///</summary>
        /// <param name="isolationlevel">transaction isolation level</param>
        /// <param name="access">transaction access mode</param>
        /// <returns>   
        ///   true success
        ///   false error (E.g. EN_OS_ERROR_DB_CONNECTED ) 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="beginTransaction", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short beginTransaction(short access, short isolationlevel);
        
        /// <summary>
        ///<para type="description">performs all pending operations and saves the changes permanent or makes the changes visible.</para>
        ///<para type="description">After a <see cref="OscopDatabase.beginTransaction"/> calls save will start a new transaction. </para>
        ///</summary>
        /// <param name="mode">EN_OS_SAVE    =commit</param>
        /// <returns> 
        ///   EN_OS_SAVE_COMMIT,    //data have been committed
        ///   EN_OS_SAVE_CHANGES,   //data to save, no transaction
        ///   EN_OS_SAVE_ROLLBACK,  //data have been rollbacked  
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="save_db", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short save_db(short mode);
        
        /// <summary>
        /// A directory must be initialised here before it is filled by a load*Dir call or sized by
        /// setSize. Otherwise hData and the counts hold whatever the managed struct happened to
        /// contain.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="initDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void initDir(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        /// sizeOfElement must be the unmanaged byte size of the element struct, not its managed
        /// size. With Pack=1, StructOS_SECTION is 99 bytes (4+2+33+2+2+13*4+2+2). Marshal.SizeOf
        /// gives this value.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="setSize", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool setSize(ref OsDat.StructOS_DIRECTORY structOSDirectory, short sizeOfElement, short countElements);
        
        /// <summary>
        /// hData refers to native memory. Copying a StructOS_DIRECTORY by value copies only the
        /// handle, so after removeAll on one copy, any other copy still holds the released handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="removeAll", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void removeAll(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        /// Pass the struct by ref because the native side writes the loaded fields back into it.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadNetwork", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadNetwork(ref OsDat.StructOS_NETWORK structOSNetwork);
        
        /// <summary>
        /// The struct is passed by ref so that the native side can write values back, such as an id
        /// it generates for a new entry. Reusing the caller's struct afterwards picks up those
        /// values.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeNetwork", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeNetwork(ref OsDat.StructOS_NETWORK structOSNetwork);
        
        /// <summary>
        /// Network ids are int here, while device ids further down are short. Calls must use the
        /// width each import declares.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteNetwork", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteNetwork(int networkId);
        
        /// <summary>
        /// On success the directory's hData, nCountElements and nSizeOfElement describe the native
        /// list. Read the entries with the matching getAt overload.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadNetworkDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadNetworkDir(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        /// All getAt and setAt overloads bind to the same native entry point and differ only in the
        /// managed struct type. The directory's element type and the overload used must match, or
        /// the bytes are reinterpreted as the wrong layout.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_NETWORK structOSNetwork);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadSubstation", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadSubstation(ref OsDat.StructOS_SUBSTATION structOSSubstation);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeSubstation", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeSubstation(ref OsDat.StructOS_SUBSTATION structOSSubstation);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteSubstation", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteSubstation(int substationId);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadSubstationDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadSubstationDir(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_SUBSTATION structOSSubstation);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadSubstationElement", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadSubstationElement(ref OsDat.StructOS_SUBSTATION_ELEMENT structOSSubstationElement);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeSubstationElement", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeSubstationElement(ref OsDat.StructOS_SUBSTATION_ELEMENT structOSSubstationElement);
        
        /// <summary>
        /// Both out structs are filled for the feeder at the other end of the line, so they must be
        /// valid marshalable instances on entry.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="findRemoteFeeder", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short findRemoteFeeder(int feederId, ref OsDat.StructOS_SUBSTATION_ELEMENT structOSSubstationElement, ref OsDat.StructOS_LINE structOSLine);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteSubstationElement", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteSubstationElement(int elementId);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadSubstationElementDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadSubstationElementDir(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_SUBSTATION_ELEMENT structOSSubstationElement);
        
        /// <summary>
        /// The directory argument travels with the line. Initialise it first so that the native
        /// side can fill or read it.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadLine", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadLine(ref OsDat.StructOS_LINE structOSLine, ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        ///<para type="description">Stores the contents of a given structure of type <see cref="OSLine"/> to the database.                 </para>
        ///<para type="description">If the structure is considered to be new (the line_id is less or equal zero), the database will generate   </para>
        ///<para type="description">a new line_id and the structure will be updated accordingly.                                   </para>
        ///</summary>
        /// <param name="structOSLine.line_id">Must be zero or negative to store a new line. If positive, this target will be changed and the   </param>
        /// <param name="structOSLine">if the operation succeeds</param>
        /// <returns>
        ///   EN_OS_ERROR_NO_ERROR    | //Operation o.k.
        ///   EN_OS_ERROR_NO_SECTION  | //No sections for the  line 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeLine", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeLine(ref OsDat.StructOS_LINE structOSLine, ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteLine", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteLine(int lineId);
        
        /// <summary>
        ///<para type="description">Loads all lines of the currently loaded network.      </para>
        ///</summary>
        /// <param name="structOSLine">if the operation succeeds</param>
        /// <returns>
        ///   EN_OS_ERROR_NO_ERROR    | //Operation o.k.
        ///   EN_OS_ERROR_MEMORY      | //Cannot export directory
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadLineDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadLineDir(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        ///<para type="description">sets the next object to positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the directory  </para>
        ///</summary>
        /// <param name="structOSLine">The struct with the indexed object is returned</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="structOSDirectory"> input directory structure</param>
        /// <returns>
        ///   false ... element_not_found    | //no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_LINE structOSLine);
        
        /// <summary>
        /// Sections are addressed by line_id together with ordinal, so both should be set before
        /// loading.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadSection", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadSection(ref OsDat.StructOS_SECTION structOSSection);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="updateSection", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short updateSection(ref OsDat.StructOS_SECTION structOSSection);
        
        /// <summary>
        /// The result lists only the sections of the given lineID. The directory must be
        /// initialised first.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadSectionDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadSectionDir(int lineID, ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        /// Before this call, fill the directory with setAt after setSize, using the
        /// StructOS_SECTION element size. Sections with a different element size are read with the
        /// wrong stride.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeSectionDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeSectionDir(int lineID, ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        /// <summary>
        ///<para type="description">sets the next object to positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the dir  </para>
        ///</summary>
        /// <param name="structOSSection">The struct with the indexed object is returned</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="dir"> input directory structure</param>
        /// <returns>
        ///   FALSE  | //element_not_found     no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_SECTION structOSSection);
        
        /// <summary>
        /// The index range is the same 1-based range as for getAt. Writing outside the size set by
        /// setSize returns false.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="setAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool setAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_SECTION structOSSection);
        
        /// <summary>
        /// The device struct is passed as a raw pointer. The caller allocates an unmanaged buffer
        /// large enough for what the flags request, and must free it after copying the result out.
        /// The marshaller does neither.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadDevice", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadDevice(IntPtr ptrStructOSDevice, int flags);
        
        /// <summary>
        /// The same ownership applies as for loadDevice: the caller's buffer must already hold the
        /// device in native layout, for example written with Marshal.StructureToPtr.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeDevice", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeDevice(IntPtr ptrStructOSDevice, int flags);
        
        /// <summary>
        /// Device ids are 16-bit, matching StructOS_DEVICE.device_id and StructOS_FILTER.device_id.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteDevice", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteDevice(short deviceId);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadDeviceDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadDeviceDir(ref OsDat.StructOS_DIRECTORY structOSDirectory, int flags);
        
        /// <summary>
        /// This overload copies the entry into caller-owned unmanaged memory. The buffer must be at
        /// least the directory's nSizeOfElement bytes.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, IntPtr intPtr);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadGroup", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadGroup(ref OsDat.StructOS_GROUP structOSGroup, int flags);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeGroup", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeGroup(ref OsDat.StructOS_GROUP structOSGroup, int flags);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadGroupDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadGroupDir(ref OsDat.StructOS_DIRECTORY structOSDirectory, int flags);
        
        /// <summary>
        ///<para type="description">sets the next object to positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the dir.  </para>
        ///<para type="description">A seriously change of dir is a problem for C++/COM  </para>
        ///</summary>
        /// <param name="structOSGroup">The struct with the indexed object is returned</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="dir"> input directory structure</param>
        /// <returns>
        ///   FALSE  | //element_not_found     no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_GROUP structOSGroup);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadDau", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadDau(ref OsDat.StructOS_DAU structOSDau, int flags);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeDau", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeDau(ref OsDat.StructOS_DAU structOSDau, int flags);
        
        /// <summary>
        /// A DAU is identified only by the pair of device id and DAU id, so both must be given.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteDau", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteDau(short deviceId, short dauId);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadDauDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadDauDir(ref OsDat.StructOS_DIRECTORY structOSDirectory, int flags);
        
        /// <summary>
        ///<para type="description">sets the next object to positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the dir.  </para>
        ///<para type="description">A seriously change of dir is a problem for C++/COM  </para>
        ///</summary>
        /// <param name="structOSDau">The struct with the indexed object is returned</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="dir"> input directory structure</param>
        /// <returns>
        ///   FALSE  | //element_not_found     no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_DAU structOSDau);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadAnalogChannel", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadAnalogChannel(ref OsDat.StructOS_ANALOG_CHANNEL structOSChannel, int flags);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeAnalogChannel", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeAnalogChannel(ref OsDat.StructOS_ANALOG_CHANNEL structOSChannel, int flags);
        
        /// <summary>
        /// A channel is identified by the triple of device, DAU and channel ids.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteAnalogChannel", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteAnalogChannel(short deviceId, short dauId, short chnId);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadAnalogChannelDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadAnalogChannelDir(ref OsDat.StructOS_DIRECTORY structOSDirectory, int flags);
        
        /// <summary>
        /// The directory is built from the recording's channel data. It should be read with the
        /// StructOS_ANALOG_CHANNEL_RECORDING getAt overload.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="makeAnalogChannelRecordingDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void makeAnalogChannelRecordingDir(ref OsDat.StructOS_RECORDING recording, ref OsDat.StructOS_DIRECTORY directory);
        
        /// <summary>
        ///<para type="description">sets the next object to positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the dir.  </para>
        ///<para type="description">A seriously change of dir is a problem for C++/COM  </para>
        ///</summary>
        /// <param name="structOSChannel">The struct with the indexed object is returned</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="dir"> input directory structure</param>
        /// <returns>
        ///   FALSE  | //element_not_found     no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_ANALOG_CHANNEL structOSChannel);
        
        /// <summary>
        /// Entries of a directory filled by makeAnalogChannelRecordingDir are read through this
        /// overload.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_ANALOG_CHANNEL_RECORDING analogChannelRecording);
        
        /// <summary>
        /// The result is a 32-bit Unix second count, so it cannot represent times after January
        /// 2038, the upper limit of a signed 32-bit second count.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="stringToUnix", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int stringToUnix(ref OsDat.StructDBTime dateTimeString);
        
        /// <summary>
        /// The string is written into the 20-byte db_time field, which holds at most 19 characters
        /// plus the terminator.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="unixToString", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void unixToString(int dateTime, ref OsDat.StructDBTime dateTimeString);
        
        /// <summary>
        /// Recording directories use their own initialiser, not initDir. The filter inside the
        /// directory is what loadRecordingDir and deleteRecordingDirContents select on.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="initRecordingDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void initRecordingDir(ref OsDat.StructOS_DIRECTORY structOSDirectory);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadRecording", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadRecording(ref OsDat.StructOS_RECORDING recording, int flags);
        
        /// <summary>
        /// The recording struct contains a 142-byte array. That array must be allocated with
        /// exactly this length before the call, or marshalling throws.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeRecording", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeRecording(ref OsDat.StructOS_RECORDING recording, int flags);
        
        /// <summary>
        ///<para type="description">Deletes a set of records concerning to a specific recording. The given structure is scanned for   </para>
        ///<para type="description">the corresponding record_id, which is always set to zero after evaluating. Thereafter all records    </para>
        ///<para type="description">with the given record_id are removed recursivly from the database (if they exist).  </para>
        ///</summary>
        /// <param name="recording">The given structure where the record_id is read from the   </param>
        /// <param name="recording">from This structure the  record_id is read out and it is set again to zero after  </param>
        /// <returns>
        ///   EN_OS_ERROR_NO_ERROR             | //Operation o.k.
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteRecordingContents", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteRecordingContents(ref OsDat.StructOS_RECORDING recording);
        
        /// <summary>
        ///<para type="description">Loads an analogical recording from the Oscop database.       </para>
        ///<para type="description">If the recording could not be found or any other error occured</para>
        ///<para type="description">the structure is unchanged and the error code returned.</para>
        ///</summary>
        /// <param name="analogChannelRecording">The struct with the indexed object is returned</param>
        /// <param name="flags">One of the constants in lib/misc/src/OsDatDefines.h</param>
        /// <returns>
        ///   EN_OS_ERROR_NO_ERROR             | //Operation o.k.
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadAnalogChannelRecording", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadAnalogChannelRecording(ref OsDat.StructOS_ANALOG_CHANNEL_RECORDING analogChannelRecording, int flags);
        
        /// <summary>
        ///<para type="description">Deletes a set of records concerning to a specific analogical recording or a binary channel        </para>
        ///<para type="description">recording in the Oscop database. The structure</para>
        ///<para type="description">is scanned for the appropriate data, which are set to zero after evaluating. </para>
        ///<para type="description">If a binary channel recording's pointer has been passed, this function will free its memory.  </para>
        ///<para type="description">In order to remove its data, the corresponding binary channel recording structure has to be     </para>
        ///<para type="description">removed from memory by 'delete' as soon as all needed data are retrieved or have been processed.</para>
        ///</summary>
        /// <param name="analogChannelRecording">This structure is scanned for the appropriate data which are set to zero after evaluating</param>
        /// <param name="analogChannelRecording">This structure is scanned for the appropriate data  which are set to zero after evaluating</param>
        /// <param name="ptrBinaryChannelRecording">The pointer to a binary channel recording obtained by the receive method in struct OS_BINARY_      channel_recording.</param>
        /// <returns>
        ///   EN_OS_ERROR_NO_ERROR             | //Operation o.k.
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteChannelRecordingContents", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteChannelRecordingContents(ref OsDat.StructOS_ANALOG_CHANNEL_RECORDING analogChannelRecording, IntPtr ptrBinaryChannelRecording);
        
        /// <summary>
        ///<para type="description">Loads all or selected recordings of the current network (as it is referenced through the       </para>
        ///<para type="description">datastorage) depending on the given filter. This filter makes it possible to select specific     </para>
        ///<para type="description">recordings by their event_id, substation_id etc.               </para>
        ///<para type="description">The directory has to be properly initialized.</para>
        ///</summary>
        /// <param name="directory">The directory structure</param>
        /// <param name="flags">Points out, which parts of a recording are to be loaded</param>
        /// <returns>The number of loaded recordings or an negative error</returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadRecordingDir", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadRecordingDir(ref OsDat.StructOS_DIRECTORY directory, int flags);
        
        /// <summary>
        ///<para type="description">Deletes a set of records concerning to a specified directory of recordings.       </para>
        ///<para type="description">The directory has to be properly initialized.</para>
        ///</summary>
        /// <param name="directory">The directory structure</param>
        /// <returns>The number of deleted recordings or an negative error</returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteRecordingDirContents", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteRecordingDirContents(ref OsDat.StructOS_DIRECTORY directory);
        
        /// <summary>
        /// The flags select which parts are loaded, using the OS_LOAD_* bits above.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="loadEvent", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short loadEvent(ref OsDat.StructOS_EVENT os_event, int flags);
        
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeEvent", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeEvent(ref OsDat.StructOS_EVENT os_event, int flags);
        
        /// <summary>
        ///<para type="description">Deletes a set of records concerning to a specific event. The given structure is scanned for   </para>
        ///<para type="description">the corresponding event_id, which is always set to zero after evaluating. Thereafter all records</para>
        ///<para type="description">with the given events_id are removed recursivly from the database (if they exist).  </para>
        ///</summary>
        /// <param name="os_event">The given structure where the event_id is read from the   </param>
        /// <param name="os_event">from This structure the  event_id is read out and it is set again to zero after  </param>
        /// <returns>
        ///   EN_OS_ERROR_NO_ERROR    | //Operation o.k.
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="deleteEventContents", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short deleteEventContents(ref OsDat.StructOS_EVENT os_event);
        
        /// <summary>
        ///<para type="description">sets the next object to positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the dir.  </para>
        ///<para type="description">A seriously change of dir is a problem for C++/COM  </para>
        ///</summary>
        /// <param name="structOSRecording">structure which should be get the directory entry</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="dir"> input directory structure</param>
        /// <returns>
        ///   FALSE  | //element_not_found     no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="getAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool getAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_RECORDING structOSRecording);
        
        /// <summary>
        ///<para type="description">sets the object in dir at  positions "index"  </para>
        ///<para type="description">The element index is valid between 1 and size of the dir.  </para>
        ///<para type="description">A seriously change of dir is a problem for C++/COM  </para>
        ///</summary>
        /// <param name="structOSRecording">This structure is parameter from the directory</param>
        /// <param name="index">index of element which should be zero</param>
        /// <param name="dir"> input directory structure</param>
        /// <returns>
        ///   FALSE  | //element_not_found     no such element in this dir } 
        /// </returns>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="setAt", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool setAt(ref OsDat.StructOS_DIRECTORY structOSDirectory, short index, ref OsDat.StructOS_RECORDING structOSRecording);
        
        /// <summary>
        /// The text id is returned through ptext_id. The string is converted to ANSI, so characters
        /// outside the current code page are replaced during conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="storeTextEx", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short storeTextEx(ref int ptext_id, string text, long text_len);
        
        /// <summary>
        /// The password is converted to ANSI before the native call, with the same code-page loss
        /// as other strings in this class.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OsDatQB.dll", EntryPoint="checkPassword", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short checkPassword(string pwd);
        
        /// <summary>
        /// This import comes from a different native library than the rest, resolved from the
        /// process's DLL search path.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("..\\OSThnk32.dll", EntryPoint="FindProcessByExeName", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short FindProcessByExeName(string processName);
        
        /// <summary>
        /// Card ids encode kind and slot: the tens digit groups the card type and the units digit
        /// is the instance, for example DF20_3 is 13 and COM08_8 is 58. Negative values are the
        /// selectors for all cards and all active cards.
        /// </summary>
        public enum EnumOS_CARD_ID {
            AllActiveCard = -2,
            AllCard = -1,
            NoCard = 0,
            DF20_1 = 11,
            DF20_2 = 12,
            DF20_3 = 13,
            DF20_4 = 14,
            DF20_5 = 15,
            WTO8 = 21,
            DCF77 = 31,
            DIGI_1 = 41,
            DIGI_2 = 42,
            DIGI_3 = 43,
            DIGI_4 = 44,
            COM08_1 = 51,
            COM08_2 = 52,
            COM08_3 = 53,
            COM08_4 = 54,
            COM08_5 = 55,
            COM08_6 = 56,
            COM08_7 = 57,
            COM08_8 = 58,
        }
        
        public enum EnumOS_RECORDING_TYPE {
            
            /// <summary>
            /// The negative value marks an unset type, distinct from every real type, which are all
            /// positive.
            /// </summary>
            UndefinedRecordingType = -2,
            
            OscillostoreRecordingType = 1,
            
            ProtectionRecordingType = 2,
            
            BalanceType = 101,
        }
        
        public enum EnumOS_SUBSTATION_ELEMENT_TYPE {
            
            BusbarElement = 1,
            
            FeederElement = 2,
            
            EN_OSELT_BAY = FeederElement,
        }
        
        /// <summary>
        ///access mode of beginTransaction and save_db </summary>
        public enum RW_MODE {
            OS_READ = 0,
            OS_WRITE = 1,
        }
        
        /// <summary>
        ///isolation level of beginTransaction </summary>
        public enum MODE_REPEAT_READ {
            SYNC_WRITE = 0,
            ASYNC_WRITE = 1,
        }
        
        /// <summary>
        ///The load masks select the parts a load call fills; the ALL members select every part. </summary>
        public enum EnumOS_RECORDING_MASK {
            OS_REC_ALL = -1,
        }
        
        public enum EnumOS_EVENT_MASK {
            OS_EVT_ALL = -1,
        }
        
        public enum EnumOS_DAU_MASK {
            OS_DAU_ALL = -1,
        }
        
        public enum EnumOS_GROUP_MASK {
            OS_GROUP_ALL = -1,
        }
        
        public enum EnumOS_DEVICE_MASK {
            OS_DEV_ALL = -1,
        }
        
        public enum EnumOS_ANALOG_CHANNEL_RECORDING_MASK {
            OS_ACRM_VALUES = 1,
        }
        
        public enum EnumOS_DAU_TYPE {
            DAU_ADAU = 1,
            DAU_BDAU = 2,
            DAU_DDAU = 3,
            DAU_FDAU = 4,
            DAU_PDAU = 5,
            DAU_REMOVED = 6,
            DAU_VDAU = 7,
            DAU_VCDAU = 8,
            DAU_CDAU = 9,
        }
        
        public enum EnumOS_CONNECTION_TYPE {
            CONNECTION_STAR = 1,
            CONNECTION_DELTA = 2,
            CONNECTION_SINGLE = 3,
            CONNECTION_TRIPLE = 4,
        }
        
        /// <summary>
        /// Device types are bits, so a directory filter can ask for several (1|2|16 = 19). </summary>
        public enum EnumOS_DEVICE_TYPE {
            DEVICE_OSCILLOSTORE = 1,
            DEVICE_PROT_RELAY = 2,
            DEVICE_SIMEAS_RECORDER = 16,
        }
        
        public enum EnumOS_DEVICE_RE_TYPE {
            RE_P531_12b = 1,
            RE_P531_8b = 2,
            RE_P500 = 3,
            RE_P510 = 4,
            RE_P520 = 5,
            RE_P530 = 6,
            RE_P531 = 7,
        }
        
        public enum EnumOS_DEVICE_SIMEAS_RR_TYPE {
            RR_Q50_R = 1,
            RR_Q50_Q = 2,
            RR_P513 = 3,
            RR_Q50_R_PMU = 4,
        }
        
        /// <summary>
        /// With the ANSI charset, ByValTStr SizeConst counts bytes including the terminating zero.
        /// Here 20 gives up to 19 characters, and longer strings are truncated.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructDBTime {
            
            /// <summary>
            /// The text is truncated to 19 characters when marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
            public string db_time;
        }
        
        /// <summary>
        /// Unmanaged size with Pack=1: 3 shorts, 2 strings of 33 bytes, the float and 9-byte unit,
        /// and so on. Every string field takes its full SizeConst bytes whatever its content.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_ANALOG_CHANNEL {
            
            public short device_id;
            
            public short dau_id;
            
            public short chn_id;
            
            /// <summary>
            /// Up to 32 characters, plus the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string chn_leg;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string chn_short;
            
            public float skew;
            
            /// <summary>
            /// Up to 8 characters, plus the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
            public string unit;
            
            public float max_value;
            
            public float min_value;
            
            public float scale_factor;
            
            public short physical_chn_nr;
            
            public short channel_group_nr;
            
            public short is_source_channel;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
            public string unit_input;
            
            public float max_value_input;
            
            public float min_value_input;
            
            public float max_value_transformer;
            
            public float min_value_transformer;
            
            public float position_time_axis;
            
            public float amplification;
            
            public short color_nr;
            
            public short auto_prn;
            
            public int substation_id;
            
            public int element_id;
            
            public short phase;
            
            public short quantity;
            
            public short sigfreq;
            
            /// <summary>
            /// The skip field keeps the struct's total length equal to the native one. Dropping it
            /// changes the size passed to setSize and the stride used by getAt.
            /// </summary>
            public short skip;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_ANALOG_CHANNEL_RECORDING {
            
            /// <summary>
            /// record_id links every channel recording to its parent StructOS_RECORDING.record_id.
            /// </summary>
            public int record_id;
            
            public short device_id;
            
            public short dau_id;
            
            public short chn_id;
            
            /// <summary>
            /// start_time and end_time are doubles, unlike the integer second fields of
            /// StructOS_RECORDING.
            /// </summary>
            public double start_time;
            
            public short value_type;
            
            public short source_chn_id;
            
            public double end_time;
            
            public short value_structure;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string channel_name;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string channel_label;
            
            public int history;
            
            public double scanning_frequency;
            
            public float skew;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
            public string unit;
            
            public int resolution;
            
            public float transformation_ratio;
            
            public float max_value;
            
            public float min_value;
            
            public float scale_factor;
            
            public float max_value_transformer;
            
            public float min_value_transformer;
            
            public float position_time_axis;
            
            public float amplification;
            
            public short color;
            
            public short display;
            
            public short phase;
            
            public short quantity;
            
            public float signal_frequency;
            
            public short physical_chn_nr;
            
            public short channel_group_nr;
            
            public short voltage_dau_ref;
            
            public short wiring_type;
            
            public short dau_type;
            
            public int mv_writer;
            
            public int values_len;
            
            public short comp_mode;
            
            /// <summary>
            /// hValues is a 32-bit native handle to the sample data, with values_len giving its
            /// length. A 32-bit field can only hold a pointer in a 32-bit process.
            /// </summary>
            public int hValues;
            
            public short skip;
        }
        
        /// <summary>
        /// This struct is only the embedded directory, so its size equals StructOS_DIRECTORY's 144
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_BALANCE_UNIT {
            
            public StructOS_DIRECTORY componentDir;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_CARD {
            
            /// <summary>
            /// The enum is marshalled as 4 bytes, whatever its managed underlying type.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public EnumOS_CARD_ID card_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=11)]
            public string card_name;
            
            public int card_adr;
            
            public short type_nr;
            
            public short int_ctltyp;
            
            public short int_ctladr;
            
            public short int_nr;
            
            public short chip_nr;
            
            public short state_wto8;
            
            public short active;
            
            public short usart;
            
            public short status_adr;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_CONNECTION {
            
            /// <summary>
            /// The port is embedded by value, so this struct's size includes the whole
            /// StructOS_PORT and StructOS_CARD.
            /// </summary>
            public short connection_id;
            
            public short port_id;
            
            public StructOS_PORT port;
            
            /// <summary>
            ///Kommunikationsmodus </summary>
            public short trans_type;
            
            /// <summary>
            ///Protokollsicherung </summary>
            public short handshake;
            
            /// <summary>
            ///Baudrate </summary>
            public int baudrate;
            
            /// <summary>
            ///Bits pro Zeichen </summary>
            public short datenbits;
            
            public short stopbits;
            
            /// <summary>
            ///Paritaet </summary>
            public short parity;
            
            /// <summary>
            ///Modemtyp (internes o. externes Modem) </summary>
            public short modem_type;
            
            /// <summary>
            ///Modemprotokoll </summary>
            public short modem_prot;
            
            /// <summary>
            ///Vorwahl und Rufnummer für ISDN </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=129)]
            public string address;
            
            /// <summary>
            ///LRU-Art BALANCE oder X25 oder F-Netz </summary>
            public short v24_network;
            
            /// <summary>
            ///Netzadresse beim BALANCE-Netz  ( null-terminiert) </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=65)]
            public string v24_network_adr;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_DAKON {
            
            /// <summary>
            ///derzeit ist zu unterscheiden: </summary>
            public short dakon_type;
            
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
            public char[] lsa_type;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_DAKON_OLD {
            
            public short dakon_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string dakon_name;
            
            /// <summary>
            ///derzeit ist zu unterscheiden: </summary>
            public short dakon_type;
            
            public int dakon_version;
            
            public int dakon_address;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string lsa_type;
            
            public short region_id;
            
            /// <summary>
            /// Region and connection are embedded by value after their ids, so the ids and the
            /// embedded copies can disagree if only one is updated.
            /// </summary>
            public StructOS_REGION region;
            
            public short connection_id;
            
            public StructOS_CONNECTION connection;
            
            public short transmission_mode;
            
            public short timeout_std;
            
            public short timeout_long;
            
            /// <summary>
            ///Liste der "von unterster Schicht" gelesenen Rohmeldungen. </summary>
            public int message_list_id;
            
            /// <summary>
            ///Liste der in dieser Schicht durchgefuehrten Aktionen, Fehler,... </summary>
            public int log_list_id;
        }
        
        /// <summary>
        /// DAU keys are device_id and dau_id. group_id links the DAU to a StructOS_GROUP of the
        /// same device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_DAU {
            
            public short device_id;
            
            public short dau_id;
            
            public short group_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string dau_name;
            
            public short type_nr;
            
            public short fw_version;
            
            public short mode_op;
            
            public int p_sperr;
            
            public short scanfreq;
            
            public short voltage_dau_ref;
            
            public short wiring_type1;
            
            public short wiring_type2;
            
            public int substation_id;
            
            public int element_id;
            
            /// <summary>
            /// specificDauHandle and specificDauSize describe a native block. Both are 32-bit, so
            /// the handle only fits a 32-bit address.
            /// </summary>
            public int specificDauHandle;
            
            public int specificDauSize;
            
            public short skip;
        }
        
        /// <summary>
        /// StructOS_DEVICE is the layout expected at the start of the buffers passed to loadDevice
        /// and storeDevice.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_DEVICE {
            
            public short device_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string device_name;
            
            /// <summary>
            ///Recorder oder Schutztyp </summary>
            public int device_type;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_DEVICE_spec {
            
            /// <summary>
            ///Recorder oder Schutztyp </summary>
            public short recorder_type;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string protection_type;
        }
        
        /// <summary>
        /// With Pack=1 this struct is 144 bytes: two shorts, the int handle and the 136-byte
        /// filter. It is embedded in events and balance units, so its size affects theirs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_DIRECTORY {
            
            /// <summary>
            /// nSizeOfElement is the stride between entries. It must equal the unmanaged size of
            /// the element type read or written through getAt and setAt.
            /// </summary>
            public short nSizeOfElement;
            
            /// <summary>
            /// Valid getAt and setAt indices run from 1 to this count.
            /// </summary>
            public short nCountElements;
            
            /// <summary>
            /// hData is a 32-bit native handle owned by the library. It is released through
            /// removeAll and should not be set by managed code.
            /// </summary>
            public int hData;
            
            /// <summary>
            /// The filter is embedded by value. Fields left at zero are passed to the native side
            /// as zero, so set only the keys intended for selection.
            /// </summary>
            public StructOS_FILTER filter;
        }
        
        /// <summary>
        /// The event embeds a full recording directory, which the native side can fill when loading
        /// with OS_LOAD_RECORDING.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_EVENT {
            
            public int event_id;
            
            /// <summary>
            ///Time in format "04.01.95 17:29:23.024" </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=24)]
            public string time;
            
            /// <summary>
            ///Time of the event, format unix </summary>
            public int time_sec;
            
            public float time_microsec;
            
            /// <summary>
            ///Recording start time relative to the event time in seconds </summary>
            public float initiating_time;
            
            /// <summary>
            ///Recording end time relative to the event time in seconds </summary>
            public float final_time;
            
            public float duration;
            
            /// <summary>
            ///Fault type in short format, e.g. AT </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=17)]
            public string tefl_type_short;
            
            /// <summary>
            ///Fault type in clear text, e.g. R_BTE , /r/n in end </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string tefl_type_translated;
            
            /// <summary>
            ///Fault distance in km </summary>
            public float fault_distance;
            
            /// <summary>
            ///Fault distance in Percent of line length </summary>
            public float fault_distance_percent;
            
            /// <summary>
            ///Fault resistance in Ohm </summary>
            public float fault_resistance;
            
            public float fault_reactance;
            
            /// <summary>
            ///Ifault in A </summary>
            public float fault_current;
            
            /// <summary>
            ///Quality of the fault localisation in percent or negative when value not valid </summary>
            public float fault_loc_quality;
            
            public float line_length;
            
            /// <summary>
            ///Disturbance criteria </summary>
            public float residual_cost_db;
            
            /// <summary>
            ///Name of the faulted line </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string line_name;
            
            /// <summary>
            ///Name of substation where the fault locator is located </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string from_station_name;
            
            /// <summary>
            ///Name of substation or busbar located after the fault location. Leave empty if not concerned. Format substation/busbar </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string faulted_element_name;
            
            /// <summary>
            ///Fault location algorithm </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string fault_loc_algorithm;
            
            /// <summary>
            ///Conclusion </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
            public string conclusion;
            
            /// <summary>
            ///Alle Messages, HMI-Meld. etc. </summary>
            public int full_text_id;
            
            /// <summary>
            ///XML-Meldung oder Meldungsersatz </summary>
            public int xml_text_id;
            
            public int xml_ref_text_id;
            
            /// <summary>
            /// This directory is owned like any other: copies of the event share its hData.
            /// </summary>
            public StructOS_DIRECTORY recordingDir;
            
            public short skip;
        }
        
        /// <summary>
        /// This reduced event layout is what StructOS_RECORDING embeds, not StructOS_EVENT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_EVENT_OLD {
            
            public int event_id;
            
            /// <summary>
            ///Fault distance in km </summary>
            public float fault_distance;
            
            public float fault_resistance;
            
            public float fault_reactance;
            
            /// <summary>
            ///Ifault in A </summary>
            public float fault_current;
            
            /// <summary>
            ///Fault type in clear text, e.g. R_BTE , /r/n in end </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string tefl_type_translated;
            
            /// <summary>
            ///Conclusion </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
            public string conclusion;
            
            /// <summary>
            ///Alle Messages, HMI-Meld. etc. </summary>
            public int full_text_id;
            
            /// <summary>
            ///XML-Meldung </summary>
            public int xml_text_id;
        }
        
        /// <summary>
        /// With Pack=1 the filter is 136 bytes
        /// (2+4+4+33+4+4+33+4+2+2+2+4+4+2+2+2+2+2+4+4+4+4+4+2+2).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_FILTER {
            
            public short region_id;
            
            public int network_id;
            
            public int substation_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string substation_name;
            
            public int element_id;
            
            public int busbar_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string element_name;
            
            [MarshalAs(UnmanagedType.I4)]
            public EnumOS_SUBSTATION_ELEMENT_TYPE element_type;
            
            public short section_id;
            
            public short dakon_id;
            
            public short device_id;
            
            public int device_type;
            
            public int mv_writer;
            
            public short group_id;
            
            public short dau_id;
            
            public short chn_id;
            
            public short binary_index;
            
            public short pattern_id;
            
            public int event_id;
            
            public int record_id;
            
            /// <summary>
            /// startTime and endTime are 32-bit Unix seconds, the same as stringToUnix produces.
            /// </summary>
            public int startTime;
            
            public int endTime;
            
            public int nominal_voltage;
            
            public short reason;
            
            public short quantity;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_GROUP {
            
            public short device_id;
            
            public short group_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string group_name;
            
            public int nominal_voltage;
            
            public int sfreq_par;
            
            public int lmax;
            
            public int lmin;
            
            public int lflanke;
            
            public short hist_par;
            
            public int substation_id;
            
            public int element_id;
            
            public short skip;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_LINE {
            
            /// <summary>
            /// A value of zero or less asks storeLine to create a new line. The generated id is
            /// written back here.
            /// </summary>
            public int line_id;
            
            public int network_id;
            
            /// <summary>
            ///name of the line (not the line section). The number of characters is   limited to 32. </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string line_name;
            
            public float line_length;
            
            public int left_feeder_id;
            
            public int right_feeder_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string left_feeder_name;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string left_substation_name;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string right_feeder_name;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string right_substation_name;
            
            /// <summary>
            ///On true, two tels are assumed for the analysis of the balancing </summary>
            public short double_line;
            
            public short skip;
        }
        
        /// <summary>
        /// With Pack=1 a network is 49 bytes: 4+33+4+4+2+2.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_NETWORK {
            
            /// <summary>
            ///network id of the element </summary>
            public int network_id;
            
            /// <summary>
            ///name of the element </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string network_name;
            
            public int nominal_voltage;
            
            public float operating_voltage;
            
            public short nominal_frequency;
            
            public short grounding_mode;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_OSCILLOSTORE {
            
            /// <summary>
            ///derzeit ist zu unterscheiden: 0=wto 1=dfo7 2=df20 5=klingelnberg 10=balance2 11=dco2 12=oszi500/enviromon </summary>
            public short oscillostore_type;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string device_par_id;
            
            public short blocksize;
            
            public short ze_dau_anz;
            
            public short printer;
            
            /// <summary>
            /// Each of these fields holds at most 6 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=7)]
            public string summertime;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=7)]
            public string wintertime;
            
            public short mode_op;
            
            public short synchron;
            
            public short prn_comp;
            
            public short prn_lines;
            
            /// <summary>
            /// The field holds at most 2 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=3)]
            public string language;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
            public string phone_no;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_PORT {
            
            public short port_id;
            
            [MarshalAs(UnmanagedType.I4)]
            public EnumOS_CARD_ID card_id;
            
            public StructOS_CARD card;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=11)]
            public string ch_name;
            
            public short ch_adr;
            
            public short modem_type;
            
            public short modem_prot;
            
            public short handshake;
            
            /// <summary>
            ///Baudrate </summary>
            public int baudrate;
            
            /// <summary>
            ///Bits pro Zeichen </summary>
            public short datenbits;
            
            public short stopbits;
            
            /// <summary>
            ///Paritaet </summary>
            public short paritaet;
            
            public short pc_port;
            
            public short x25_exist;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_PROTECTION_DEVICE {
            
            /// <summary>
            ///derzeit ist zu unterscheiden: 100=leitung 200=gruppe </summary>
            public short function_type;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string protection_type;
            
            /// <summary>
            ///Level des Schutzgeraet  1= Basis  2=Zwischen 3 = Erweitert </summary>
            public short protection_level;
            
            public short scaling_mode;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_QUALITY_RECORDER {
            
            public short recorder_type;
            
            /// <summary>
            ///Measurement values : start time </summary>
            public int mv_start_time;
            
            /// <summary>
            ///Measurement values : recorded length </summary>
            public int mv_len;
            
            public int mv_writer;
            
            /// <summary>
            ///Event report : End of the event -&gt; This is the last valid status. </summary>
            public int er_end_time;
            
            public short er_last_status_valid;
            
            public int er_last_status1;
            
            public int er_last_status2;
            
            public int er_last_status3;
            
            public int er_last_status4;
            
            /// <summary>
            ///pointer to a specific structure (qr or balance unit) </summary>
            private int hSpecificDevice;
            
            public int lSpecificDeviceSize;
        }
        
        /// <summary>
        /// The recording layout mixes second counts with separate millisecond shorts. For example,
        /// time_sec 1000 and time_msec 24 mean 1000.024 s.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_RECORDING {
            
            public int record_id;
            
            /// <summary>
            ///Time in format "04.01.95 17:29:23.024" </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=24)]
            public string time;
            
            /// <summary>
            ///Time of the recording event, format unix </summary>
            public int time_sec;
            
            public short time_msec;
            
            public int end_time_sec;
            
            public short end_time_msec;
            
            public int start_time_sec;
            
            public short start_time_msec;
            
            /// <summary>
            ///The length of the recording in seconds </summary>
            public double recording_length;
            
            public short device_id;
            
            public int mv_writer;
            
            public short reason;
            
            public int info_level;
            
            /// <summary>
            ///Alle Messages, HMI-Meld. etc. </summary>
            public int text_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string remark;
            
            public int nominal_voltage;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string substation_name;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string element_name;
            
            public int event_id;
            
            public short synchronized;
            
            public int storage_time_sec;
            
            public StructOS_EVENT_OLD os_event;
            
            [MarshalAs(UnmanagedType.I4)]
            public EnumOS_RECORDING_TYPE recording_type;
            
            /// <summary>
            /// The array must be exactly 142 bytes when marshalled. It carries the type-specific
            /// part selected by recording_type.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=142)]
            public byte[] specific_recording;
            
            /// <summary>
            /// Each count pairs with the 32-bit native handle that follows it. The entries are
            /// reached through makeAnalogChannelRecordingDir rather than by reading the handle
            /// directly.
            /// </summary>
            public short noOfAnalogChannelRecordings;
            
            public int analogChannelRecordingHandle;
            
            public short noOfBinaryChannelRecordings;
            
            public int binaryChannelRecordingHandle;
            
            public short skip;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_REGION {
            
            /// <summary>
            ///Region id of the element.(Start with 1 !) </summary>
            public short region_id;
            
            /// <summary>
            ///Name of the element </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string region_name;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_SECTION {
            
            /// <summary>
            ///LINE_ID </summary>
            public int line_id;
            
            /// <summary>
            ///RATIO </summary>
            public short ordinal;
            
            /// <summary>
            ///SECTNAME </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string section_name;
            
            /// <summary>
            ///SECTTYPE </summary>
            public short section_type;
            
            /// <summary>
            ///PHASE </summary>
            public short modal_transformation;
            
            /// <summary>
            ///LENGTH </summary>
            public float length;
            
            /// <summary>
            ///R0 </summary>
            public float r0;
            
            /// <summary>
            ///R1 </summary>
            public float r1;
            
            /// <summary>
            ///R2 </summary>
            public float r2;
            
            /// <summary>
            ///L0 </summary>
            public float l0;
            
            /// <summary>
            ///L1 </summary>
            public float l1;
            
            /// <summary>
            ///L2 </summary>
            public float l2;
            
            /// <summary>
            ///RCOUPLING </summary>
            public float r_coupling;
            
            /// <summary>
            ///LCOUPLING </summary>
            public float l_coupling;
            
            /// <summary>
            ///RESERVE1 </summary>
            public float reserve1;
            
            /// <summary>
            ///C0 </summary>
            public float c0;
            
            /// <summary>
            ///C1 </summary>
            public float c1;
            
            /// <summary>
            ///C2 </summary>
            public float c2;
            
            /// <summary>
            ///Only the first four bits are being used </summary>
            public ushort flag_field;
            
            /// <summary>
            ///Filler </summary>
            public short skip;
        }
        
        /// <summary>
        /// The members lie one after another rather than overlapping. The struct's size is the sum
        /// of all five variants, not the largest one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_SPECIFIC_DEVICE {
            
            public StructOS_OSCILLOSTORE o;
            
            public StructOS_PROTECTION_DEVICE pd;
            
            public StructOS_BALANCE_UNIT bu;
            
            public StructOS_QUALITY_RECORDER qr;
            
            public StructOS_DAKON d;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_SUBSTATION {
            
            public int substation_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string substation_name;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=11)]
            public string latitude;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=11)]
            public string longitude;
            
            public int text_id;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct StructOS_SUBSTATION_ELEMENT {
            
            public int element_id;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
            public string element_name;
            
            [MarshalAs(UnmanagedType.I4)]
            public EnumOS_SUBSTATION_ELEMENT_TYPE element_type;
            
            public int substation_id;
            
            public int network_id;
            
            public int busbar_id;
            
            /// <summary>
            /// The feeder-only fields below are also marshalled for busbar elements, so they occupy
            /// bytes whatever element_type says.
            /// </summary>
            public short tefl_device_id;
            
            /// <summary>
            ///This is only for feeder </summary>
            public short feeder_type;
            
            /// <summary>
            ///This is only for feeder </summary>
            public float nominal_current;
            
            /// <summary>
            ///This is only for feeder </summary>
            public float maximum_current;
            
            /// <summary>
            ///This is only for feeder </summary>
            public short ct_starpoint;
            
            public short auto_reclosing;
        }
    }
}
