/*
 * Sits between the GUI above and the business layer below and carries every command and request
 * across that boundary. DoCommand takes a CommandObject from the upper layer, swaps its
 * presentation objects for their business counterparts, passes it to LowerLayer through
 * CallLowerlayer, swaps the results back through MainFactory and then fires the queued
 * notifications. DoRequest goes the other way: it turns business objects in a RequestObject into
 * presentation objects and translates resource keys before handing the request to UpperLayer. Both
 * layers must be wired through the properties of the single shared instance before use. Some
 * commands also convert attribute values between database language and current language around the
 * business call, and session commands tear down and rebuild the MainFactory caches.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// Summary description for Manager.
	/// </summary>
	public sealed class Manager : ILayerManager
	{
		#region Constants

		/// <summary>
		/// Inserted between the names of two levels in CreateHierarchicalName, giving for example
		/// "A \ B \ C".
		/// </summary>
		private const string m_csHierarchicalNameSeparator = " \\ ";
		/// <summary>
		/// Inserted for each level where the parent chain has already run out before the requested
		/// depth is reached.
		/// </summary>
		private const string m_csMissedObjectName = "<?>";

		#endregion Constants

		#region Private Members

		#region private constructor, because of singleton pattern
		private Manager()
		{
			// Empty
		}
		#endregion

		/// <summary>
		/// Filled lazily with Reporter.Singleton by the first DoCommand call.
		/// </summary>
		private IReporter m_Tracer = null;
		/// <summary>
		/// The business layer that commands are forwarded to; CallLowerlayer throws
		/// CriticalException while it is null.
		/// </summary>
		private ILayerManager m_LowerLayer = null;
		/// <summary>
		/// The layer that receives requests once DoRequest has prepared them; while it is null,
		/// requests only get Status NoServerDefined.
		/// </summary>
		private ILayerManager m_UpperLayerManager = null;
		private static Manager m_Singelton = null;
		#endregion Private Members

		#region Static Member
		/// <summary>
		/// Creates the instance on first access; every later access returns that same object.
		/// </summary>
		public static Manager Singleton
		{
			get 
			{
				if (m_Singelton == null)
					m_Singelton = new Manager();
				return m_Singelton; 
			}
		}

		/// <summary>
		/// Notifications collected here are fired once, at the end of each DoCommand that completes
		/// without an exception.
		/// </summary>
		static public NotificationQueue NotifyQueue = new NotificationQueue();
		private static PerformanceCounterManager s_PerfCountManager = null; 
		#endregion


        #region Properties

        /// <summary>
        /// Looks up PerformanceCounterManager.Singleton on first use and keeps it for all later
        /// calls.
        /// </summary>
        private static PerformanceCounterManager PerfCount
        {
            get
            {
                if (s_PerfCountManager == null)
                {
                    s_PerfCountManager = PerformanceCounterManager.Singleton;
                }
                return s_PerfCountManager;
            }
        }

		public ILayerManager LowerLayer
		{
			set { m_LowerLayer=value; }
			get { return m_LowerLayer; }
		}

		public ILayerManager UpperLayer
		{
			set { m_UpperLayerManager=value; }
			get { return m_UpperLayerManager; }
		}
		#endregion Properties
		#region Methods

        /// <summary>
        /// Forwards a command to the business layer and localises its error text. A message
        /// beginning with "##" is treated as a resource key. When such an exception is thrown, the
        /// key is looked up in the global ResourceManager and the same exception is rethrown with
        /// the translated text.
        /// </summary>
        private void CallLowerlayer(CommandObject cmdObject)
		{
			if (LowerLayer!=null)
			{
                try
                {
                    LowerLayer.DoCommand(cmdObject);
                }
                catch (ExceptionBase ex)
                {
                    if (ex.Message.StartsWith("##"))
                    {
                        string locMessage = ResourceManager.Singleton.GetText(ex.Message);
                        ex.ChangeMessage(locMessage);
                    }

                    throw ex;
                }

                // The business layer can report a failure either by throwing or by setting Status
                // to Error and storing the exception on the command. This block handles the
                // second case.
                ExceptionBase exResult = cmdObject.Exception as ExceptionBase;
                if ((exResult != null) && (cmdObject.Status == CommandObject.CommandStatus.Error) && (exResult.Message.StartsWith("##")))
                {
                    // For an error stored on the command, the text comes from the resource manager
                    // of the object involved. That object is the first of Result, Data and Context
                    // that is a business object; if none of them is, the message keeps its key.
                    Business.IObjectBase data = cmdObject.Result as Business.IObjectBase;

                    if (data == null)
                    {
                        data = cmdObject.Data as Business.IObjectBase;
                    }

                    if (data == null)
                    {
                        data = cmdObject.Context as Business.IObjectBase;
                    }

                    if (data != null)
                    {
                        // The conversion is needed because only the presentation object exposes
                        // its own resource manager.
                        IObjectBase psdResultObj = (IObjectBase)ChangeBusinessObjectToPresentation(data);
						ObjectBase psdResultObjImpl = psdResultObj as ObjectBase;
                        Common.ResourceManager resMngr = psdResultObjImpl.GetResourceManager();
                        exResult.ChangeMessage(resMngr.GetText(exResult.Message));
                    }
                }

            }
			else throw new CriticalException("No Business Layer available for Command"+cmdObject.ToString());
		}

        /// <summary>
        /// implements the RequestObject from IRequestObject
        /// </summary>
        /// <param name="reqObject"></param>
        public void DoRequest(RequestObject reqObject)
		{
			// Each request is first handled here and then passed on to the upper layer.
			// RequestHierarchicalName and the translation of a single key are the exceptions: they
			// return early, so they are answered here and never reach the upper layer.
			if (UpperLayer!=null)
			{
				// Requests that carry a business Context get it replaced by the matching
				// presentation object, because the upper layer works only with presentation
				// objects.
				switch (reqObject.Type)
				{
					case RequestObject.RequestType.RequestDecision:
					case RequestObject.RequestType.RequestDecisionWarning:
						// Caption and message are translated and the help key is resolved, using
						// the Context object's resource manager or the global one when there is no
						// Context. A failure is stored on reqObject.Exception instead of being
						// thrown, and the request still goes on to the upper layer.
						try 
						{
							Common.ResourceManager resMg = null;
							if (reqObject.Context != null)
							{
								reqObject.Context = ChangeBusinessObjectToPresentation(reqObject.Context);
								resMg = ((ObjectBase)reqObject.Context).GetResourceManager();
							}
							else
							{
								resMg = ResourceManager.Singleton;
							}

							RequestObject.DecisionDialogData data = (RequestObject.DecisionDialogData)reqObject.Data;
							data.Caption = resMg.GetText(data.Caption);
							data.Message = resMg.GetText(data.Message);
							data.Help = resMg.GetHelpKey(data.Help);
						}
						catch (System.Exception ex)
						{reqObject.Exception =new InfoException("Error while working on Request: "+reqObject.ToString(),ex);}
						break;
					case RequestObject.RequestType.RequestTranslation:
						// A single key (Data a string) is answered here; a table of keys (Data a
						// string[,]) is translated in place and passed on.
						if (!(reqObject.Data is string[,]))
						{
							try
							{
								// A single key is translated with the global resource manager,
								// never with that of a Context object.
								reqObject.Result = ResourceManager.Singleton.GetText(reqObject.Data.ToString());
								//HACK um weiteres Bubbling zu verhindern
								reqObject.Status = RequestObject.RequestStatus.Ok;
							}
							catch (Exception exResource)
							{
								//HACK um weiteres Bubbling zu verhindern
								reqObject.Status = RequestObject.RequestStatus.Error;
								reqObject.Exception = new InfoException("Error while working on Request: " + reqObject.ToString(), exResource);
							}
							return;
						}
						// A failure here is stored on the request rather than thrown, so the
						// partly filled table still reaches the upper layer.
						try
						{
							Common.ResourceManager resMg = null;
							if (reqObject.Context != null)
							{
								reqObject.Context = ChangeBusinessObjectToPresentation(reqObject.Context);
								resMg = ((ObjectBase)reqObject.Context).GetResourceManager();
							}
							else
							{
								resMg = ResourceManager.Singleton;
							}
							// Column 0 holds the keys and column 1 receives the texts. For a 2×2
							// table, GetUpperBound(0) is 1, so rows 0 and 1 are filled.
							String[,] data = (string[,])reqObject.Data;
							for (int i=0; i<=data.GetUpperBound(0); i++)
							{
								data[i,1] = resMg.GetText(data[i,0]);
							}
						}
						catch (System.Exception ex)
						{reqObject.Exception =new InfoException("Error while working on Request: "+reqObject.ToString(), ex);}
						break;
                    case RequestObject.RequestType.GetMaskingChar:
                    case RequestObject.RequestType.RecreateValueTable:
						// These request types only need their Context turned into a presentation
						// object before they move up.
						try
						{
							Common.ResourceManager resMg = null;
							if (reqObject.Context != null)
							{
								reqObject.Context = ChangeBusinessObjectToPresentation(reqObject.Context);
								resMg = ((ObjectBase)reqObject.Context).GetResourceManager();
							}
							else
							{
								resMg = ResourceManager.Singleton;
							}
						}
						catch (System.Exception ex)
						{reqObject.Exception =new InfoException("Error while working on Request: "+reqObject.ToString(), ex);}
						break;
					case (RequestObject.RequestType.RequestHierarchicalName):
						// The name spans three levels: the object and two ancestors. This case has
						// no try, so a Context that is null or not a business object lets a
						// CriticalException escape from DoRequest.
						IObjectBase objPresObj = ChangeBusinessObjectToPresentation(reqObject.Context);
						reqObject.Result = CreateHierarchicalName(objPresObj, 3);
						//HACK um weiteres Bubbling zu verhindern
						reqObject.Status = RequestObject.RequestStatus.Ok;
						return;


                    case(RequestObject.RequestType.RequestSessionDataChanged) :
                        // The flag is set on the presentation object, and the request is then
                        // passed on as usual.
                        IObjectBase psdObj = ChangeBusinessObjectToPresentation(reqObject.Context);
                        psdObj.IsClassSessionTableDataChanged = true;
                        break;

                }
				UpperLayer.DoRequest(reqObject);
			}
			else 
			{
				reqObject.Status = RequestObject.RequestStatus.NoServerDefined;
			}

		}

		public void DoCommand(CommandObject cmdObject)
		{
            // One command is counted, and the per-command event counter is reset to zero before
            // any work starts.
            PerfCount.GetCounter(PerformanceCounterManager.CounterId.CommandsPerTimeInPresentation).Increment();
            PerfCount.GetCounter(PerformanceCounterManager.CounterId.EventsPerCommandInPresentation).RawValue = 0;
			long lStart=DateTime.Now.Ticks;


			// The tracer is looked up lazily so that the Reporter singleton is not needed until
			// the first command runs.
			if (m_Tracer==null)
				m_Tracer = Reporter.Singleton;

			m_Tracer.Trace(this,ReportType.Info,"Begin DoCommand :"+cmdObject.ToString());
			// check cmdObject
			switch (cmdObject.Type)
			{
				case(CommandObject.CommandType.GetObject):
					// Context is optional here because the conversion methods reject null. Data is
					// passed through unchanged, and Result is converted only when the business
					// layer reports Ok.
					if (cmdObject.Context!=null)
					{
						cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					}
					CallLowerlayer(cmdObject);
					if (cmdObject.Context!=null)
					{
						cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
					}
					if (cmdObject.Status == Common.CommandObject.CommandStatus.Ok)
						cmdObject.Result = ChangeBusinessObjectToPresentation(cmdObject.Result);
					break;

                // Data holds a Type, which is mapped to the business type and back. Context must
                // be set, because the conversion reads its BusinessObject.
                case(CommandObject.CommandType.CreateObject):
					// change psdobjects to businessobjects
					cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					cmdObject.Data = ChangePresentationClassToBusiness(cmdObject.Data);
					CallLowerlayer(cmdObject);
					// change businessobjects to psd objects
					cmdObject.Data = ChangeBusinessClassToPresentation(cmdObject.Data);
					cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
					// On failure Result is cleared, so the caller never receives a business
					// object.
					if (cmdObject.Status == CommandObject.CommandStatus.Ok)
                    {
                        cmdObject.Result = ChangeBusinessObjectToPresentation(cmdObject.Result);
						// remove returned object from cache, because it will be reused in gui
						MainFactory.Singleton.Remove((ObjectBase)cmdObject.Result);
                    }
					else
                        cmdObject.Result = null;

					break;

                // a validation reads the values in the database language as the saving does
                case CommandObject.CommandType.ValidateAttributes:
                // The attribute table may be swapped for a clone here. The clone is swapped back
                // in the finally below, whatever the outcome.
                case(CommandObject.CommandType.ValidateAndSaveAttributes):
					OptionalSendCloneAttributeTableToValidation(cmdObject);

					// Translation to database language must happen while Context is still the
					// presentation object, because the translation methods cast it to ObjectBase.
					try
					{
						// translate values to database language
						TranslateAttributeTableToDatabaseLanguage(cmdObject.Context, cmdObject.Data);
					
						// call BUSINESS layer
						// change psdobjects to businessobjects
						cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);

						try
						{
							CallLowerlayer(cmdObject);
						}
						finally
						{
							// Restoring the presentation Context in a finally matters even when
							// the business call throws:
							// OptionalReplaceCloneAttributeTableAfterValidation reads Context as
							// ObjectBase and would otherwise get null.
							cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
						}
					
						// translate values to current language
						TranslateAttributeTableToCurrentLanguage(cmdObject.Context, cmdObject.Data);
					}
					finally
					{
						OptionalReplaceCloneAttributeTableAfterValidation(cmdObject);
					}

					// remove freshly saved object from cache, to avoid mixture with
					// new objects with the same ID, because this new objects will only renamed
					// instead of newly created.
					if (((ObjectBase)cmdObject.Context).Id==-1)
						MainFactory.Singleton.Remove((ObjectBase)cmdObject.Context);
					break;

                // Same round trip as the attribute case, but Data is an ObjectDataContainer and
                // there is no clone step.
                case(CommandObject.CommandType.ValidateAndSaveValues):
					// translate values to database language
					TranslateDataSetToDatabaseLanguage(cmdObject.Context, cmdObject.Data);
					
					// call BUSINESS layer
					// change psdobjects to businessobjects
					cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					CallLowerlayer(cmdObject);
					cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
					
					// translate values to current language
					TranslateDataSetToCurrentLanguage(cmdObject.Context, cmdObject.Data);

					// remove freshly saved object from cache, to avoid mixture with
					// new objects with the same ID, because this new objects will only renamed
					// instead of newly created.
					if (((ObjectBase)cmdObject.Context).Id==-1)
						MainFactory.Singleton.Remove((ObjectBase)cmdObject.Context);
					break;

                case(CommandObject.CommandType.DeleteObject):
					// call BUSINESS layer
					// change psdobjects to businessobjects
					cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					CallLowerlayer(cmdObject);
					// change businessobjects to psd objects; a deletion the user declined ends Ok
					// too, with the object kept in Result
					if ((cmdObject.Status == CommandObject.CommandStatus.Ok) && (cmdObject.Result == null))
					{
						cmdObject.Context = null;
					}
					else
					{
						// Reached when the deletion failed or was declined. Context is converted
						// back, and a non-null Result is set to that same presentation object.
						cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
						if (cmdObject.Result != null)
							cmdObject.Result = cmdObject.Context;
					}
					break;

				// Data holds a second object that takes part in the operation, so it is converted
				// both ways just like Context.
				case(CommandObject.CommandType.RelateObject):
				case(CommandObject.CommandType.UnRelateObject):
				case CommandObject.CommandType.CopyObject:
				case CommandObject.CommandType.MoveObject:
					// change psdobjects to businessobjects
					cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					cmdObject.Data = ChangePresentationObjectToBusiness(cmdObject.Data);
					CallLowerlayer(cmdObject);
					// change businessobjects to psd objects
					cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
					cmdObject.Data = ChangeBusinessObjectToPresentation(cmdObject.Data);
					if (cmdObject.Status == CommandObject.CommandStatus.Ok)
                    {
                        cmdObject.Result = ChangeBusinessObjectToPresentation(cmdObject.Result);
						// The returned object is dropped from the factory cache, as in
						// CreateObject.
						MainFactory.Singleton.Remove((ObjectBase)cmdObject.Result);
                    }
					else
						cmdObject.Result = null;
					break;

				case (CommandObject.CommandType.CloseSession):
				case (CommandObject.CommandType.RestartSession):
				// Session data is saved and the caches are released before the business layer
				// closes the session. ReInitialize runs in a finally so the factory is rebuilt
				// even if the business call throws. It must also come before the Result
				// conversion, which goes through the factory.
				SaveSessionData();
				ReleaseAllCaches();
				try
				{
					CallLowerlayer(cmdObject);
				}
				finally
				{
					ReInitialize();
				}
				if (cmdObject.Result!=null)
				{
					cmdObject.Result = ChangeBusinessObjectToPresentation(cmdObject.Result);
				}
					break;

				case (CommandObject.CommandType.UndelinkProject):	// before delete must the child Undelinked
					// The original presentation Context is kept and put back afterwards instead of
					// being converted back from the business object.
					object obj1 = cmdObject.Context;
					cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					if (cmdObject.Data != null)
						cmdObject.Data = ChangePresentationObjectToBusiness(cmdObject.Data);
					CallLowerlayer(cmdObject);
					cmdObject.Context = obj1;
					if (cmdObject.Data != null)
						cmdObject.Data = ChangeBusinessObjectToPresentation(cmdObject.Data); 

					break;


				case (CommandObject.CommandType.ShutDown):
				// Session data is saved before the business layer shuts down, and the factory and
				// session file are handled afterwards.
				SaveSessionData();
					CallLowerlayer(cmdObject);
				ShutDown();
					break;


				// commands, which only need to change the context between business and presentation
				case CommandObject.CommandType.IsReleased:
				case CommandObject.CommandType.ExecuteDataBaseJobs:
                case CommandObject.CommandType.PrepareRenameObject:
				case CommandObject.CommandType.CancelCreate:
				case CommandObject.CommandType.MoveAndSaveValues:
				case CommandObject.CommandType.Import:
				case CommandObject.CommandType.Update:
				case CommandObject.CommandType.GetImportFormatInfo:
				case CommandObject.CommandType.GetImportFileInfo:
				case CommandObject.CommandType.GetExportFormatInfo:
                    cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);
					CallLowerlayer(cmdObject);
					cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);
					break;
                case CommandObject.CommandType.Export:
                    cmdObject.Context = ChangePresentationObjectToBusiness(cmdObject.Context);

                    CallLowerlayer(cmdObject);

                    cmdObject.Context = ChangeBusinessObjectToPresentation(cmdObject.Context);

                    // After the round trip, the context object post-processes the export with Data
                    // as a DataExchangeIdentifier, which is null if Data is of another type. A
                    // null or wrongly typed Context is turned into a CriticalException.
                    try
                    {
                        ObjectBase objBase = (ObjectBase)cmdObject.Context;
                        DataExchangeIdentifier dataExchangeIdentifier = cmdObject.Data as DataExchangeIdentifier;
                        objBase.ExportPostprocessing(dataExchangeIdentifier);

                    }
                    catch (System.NullReferenceException ex)
                    {
                        throw new CriticalException("Null reference of context object in command" + CommandObject.CommandType.Export.ToString(), ex);
                    }
                    catch (System.InvalidCastException ex)
                    {
                        throw new CriticalException("The Data object reference in a CommandObject is not from type 'ObjectBase'!" + "It is a : " +
                            cmdObject.Context.GetType().ToString(), ex);
                    }

                    break;

				// Handled entirely in this layer, without calling the business layer. An empty
				// string from OpenTool means success, and any other text becomes the error
				// message.
				case CommandObject.CommandType.OpenTool:
					ObjectBase obj = (ObjectBase)cmdObject.Context;
					string openToolError = obj.OpenTool();
                    if (openToolError.Length > 0)
                    {
                        cmdObject.Status = CommandObject.CommandStatus.Error;
                        cmdObject.Exception = new InfoException(openToolError);
                    }
                    else
                    {
                        cmdObject.Status = CommandObject.CommandStatus.Ok;
                    }
					break;

				// commands, which are passed to the business layer unchanged
				case CommandObject.CommandType.DownLoad:
				// These commands hold no presentation objects, so they go to the business layer as
				// they are.
				case CommandObject.CommandType.CheckTargetSystemStatus:
				case CommandObject.CommandType.IsRelevantForDownload:
				case CommandObject.CommandType.ChangeCurrentLayout:
					CallLowerlayer(cmdObject);
					break;

				default:
					// Any type not listed above ends here; ModulTest relies on this being an
					// InfoException.
					throw new InfoException("CommandType unknown!"+cmdObject.Type.ToString());
			}

			// These steps are reached only when the switch completes without an exception. If any
			// step throws, no notifications are fired and no timing is recorded.
			m_Tracer.Trace(this,ReportType.Info,"Fire notifications from queue.");
			NotifyQueue.Fire();
			m_Tracer.Trace(this,ReportType.Info,"End   DoCommand :"+cmdObject.ToString());

			long lEnd=DateTime.Now.Ticks;
            // The elapsed DateTime ticks (100 ns units) are added to one counter and the base
            // counter grows by one, so their ratio is the mean time per command.
            PerfCount.GetCounter(PerformanceCounterManager.CounterId.TimePerCommandInPresentation).IncrementBy(lEnd - lStart);
            PerfCount.GetCounter(PerformanceCounterManager.CounterId.TimeBasePerCommandInPresentation).Increment();
		}

		/// <summary>
		/// Maps a business object to its presentation object through MainFactory. A null argument
		/// gives a CriticalException, as does an argument that is not a business object. A type the
		/// factory does not know gives an InfoException.
		/// </summary>
		public IObjectBase ChangeBusinessObjectToPresentation(object businessObjects)
		{
			try
			{
				Business.IObjectBase businessObj = (Business.IObjectBase)businessObjects;
				if (businessObj != null)
				{
					IObjectBase presentationObj = MainFactory.Singleton.GetPresentationObject(businessObj);
					if (presentationObj != null)
						return presentationObj;
					throw new InfoException("Unknown object type: " + businessObj.GetType().ToString());
				}
				throw new CriticalException("The given object references is 'null'!");
			}
			catch (System.InvalidCastException ex)
			{
				throw new CriticalException("One of the object references in a CommandObject is not a business object!It is a : " + businessObjects.GetType().ToString(), ex);
			}
		}

		/// <summary>
		/// Builds a presentation collection of the same length, converting each element through
		/// MainFactory. An element the factory cannot map raises InfoException, and an argument of
		/// another type raises CriticalException.
		/// </summary>
		private object ChangeBusinessCollectionToPresentation(object businessObjects)
		{
			try
			{
				Business.ObjectBaseCollection businessCollection = (Business.ObjectBaseCollection)businessObjects;
				if (businessCollection != null)
				{
					ObjectBaseCollection presentationCollection = new ObjectBaseCollection(businessCollection.Count);
					// Walking backwards means the first write, at index Count-1, pads the list to
					// full length in one step. With Count 3, setting [2] adds three slots and [1]
					// and [0] then overwrite existing slots, keeping the original order.
					for (int i = businessCollection.Count - 1; i >= 0; i--)
					{
						Business.IObjectBase businessObj = businessCollection[i];
						IObjectBase presentationObj = MainFactory.Singleton.GetPresentationObject(businessObj);
						if (presentationObj != null)
							presentationCollection[i] = presentationObj;
						else
							throw new InfoException("Unknown object type: " + businessObj.GetType());
					}
					return presentationCollection;
				}
				throw new CriticalException("The given object references is 'null'!");
			}
			catch (System.InvalidCastException ex)
			{
				throw new CriticalException("One of the object references in a CommandObject is not a Business.ObjectBaseCollection! It is a : " + businessObjects.GetType().ToString(), ex);
			}
		}

		/// <summary>
		/// Returns the business object held by a presentation object. A null argument passes the
		/// cast and then fails on the property access with a NullReferenceException, which is not
		/// caught here.
		/// </summary>
		private Business.IObjectBase ChangePresentationObjectToBusiness(object presentationObject)
		{
			try
			{
				ObjectBase presentationObj = (ObjectBase)presentationObject;
				return presentationObj.BusinessObject;
			}
			catch (System.InvalidCastException ex)
			{
				throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is a : " + presentationObject.GetType().ToString(), ex);
			}
		}

		/// <summary>
		/// Row errors left over from an earlier validation are cleared first. Then the available
		/// values are translated to database language and the special attributes are written back
		/// into the table.
		/// </summary>
		private void TranslateAttributeTableToDatabaseLanguage(object presentationObject, object presentationDataTable)
		{
			ObjectBase presentationObj = null;
			try
			{
				DataTable dataTable = ((AttributeTable)presentationDataTable).DataTable;
				if (dataTable.HasErrors)
				{
					foreach (DataRow row in dataTable.Rows)
					{
						row.ClearErrors();
					}
				}
				presentationObj = (ObjectBase)presentationObject;
				presentationObj.TranslateAvailableValuesToDataBaseLanguage(dataTable);
				presentationObj.UpdateSpecialAttributesToDatabase(dataTable);
			}
			catch (System.InvalidCastException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is a : " + presentationObject.GetType().ToString(), ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a AttributeTable object! It is a : " + presentationDataTable.GetType().ToString(), ex);
			}
			catch (System.NullReferenceException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is null", ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a AttributeTable object! It is null", ex);
			}
		}

		/// <summary>
		/// Preparation of the container is left to the presentation object; this method only checks
		/// types and wraps cast and null failures.
		/// </summary>
		private void TranslateDataSetToDatabaseLanguage(object presentationObject, object presentationDataSet)
		{
			ObjectBase presentationObj = null;
			try
			{
				ObjectDataContainer dataContainer = (ObjectDataContainer)presentationDataSet;
				presentationObj = (ObjectBase)presentationObject;
				presentationObj.PreprareDataSetForValidation(dataContainer);
			}
			catch (System.InvalidCastException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is a : " + presentationObject.GetType().ToString(), ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a ObjectDataContainer object! It is a : " + presentationDataSet.GetType().ToString(), ex);
			}
			catch (System.NullReferenceException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is null", ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a ObjectDataContainer object! It is null", ex);
			}
		}

		/// <summary>
		/// Reverses the database-language step in mirrored order: special attributes back to view
		/// form, then available values into the current language. Error texts are translated only
		/// when the table has errors.
		/// </summary>
		private void TranslateAttributeTableToCurrentLanguage(object presentationObject, object businessDataTable)
		{
			ObjectBase presentationObj = null;
			try
			{
				DataTable dataTable = ((AttributeTable)businessDataTable).DataTable;
				presentationObj = (ObjectBase)presentationObject;
				presentationObj.UpdateSpecialAttributesToView(dataTable);
				presentationObj.TranslateAvailableValuesToCurrentLanguage(dataTable);
				if (dataTable.HasErrors)
				{
					presentationObj.TranslateErrorsToCurrentLanguage(dataTable);
				}
			}
			catch (System.InvalidCastException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is a : " + presentationObject.GetType().ToString(), ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a AttributeTable object! It is a : " + businessDataTable.GetType().ToString(), ex);
			}
			catch (System.NullReferenceException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is null", ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a AttributeTable object! It is null", ex);
			}
		}

		private void TranslateDataSetToCurrentLanguage(object presentationObject, object businessDataSet)
		{
			ObjectBase presentationObj = null;
			try
			{
				ObjectDataContainer dataContainer = (ObjectDataContainer)businessDataSet;
				presentationObj = (ObjectBase)presentationObject;
				// Only the first table of the container is inspected for errors. A container
				// without tables throws IndexOutOfRangeException, which is not among the caught
				// types.
				DataTable dataTable = dataContainer.Tables[0];
				if (dataTable.HasErrors)
				{
					presentationObj.TranslateErrorsToCurrentLanguage(dataTable);
				}
			}
			catch (System.InvalidCastException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is a : " + presentationObject.GetType().ToString(), ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a ObjectDataContainer object! It is a : " + businessDataSet.GetType().ToString(), ex);
			}
			catch (System.NullReferenceException ex)
			{
				if (presentationObj == null)
					throw new CriticalException("One of the object references in a CommandObject is not a presentation object! It is null", ex);
				throw new CriticalException("The Data object reference in a CommandObject is not a ObjectDataContainer object! It is null", ex);
			}
		}

		/// <summary>
		/// Data must be a Type. Null gives a CriticalException, while any other object fails the
		/// cast with an uncaught InvalidCastException.
		/// </summary>
		private Type ChangeBusinessClassToPresentation(object businessType)
		{
			if (businessType == null)
				throw new CriticalException("Aufruf ohne gültigen Parameter");
			return MainFactory.Singleton.GetPresentationType((Type)businessType);
		}

		/// <summary>
		/// Counterpart of ChangeBusinessClassToPresentation, used before the business call, with
		/// the same rules for null and non-Type input.
		/// </summary>
		private Type ChangePresentationClassToBusiness(object presentationType)
		{
			if (presentationType == null)
				throw new CriticalException("Aufruf ohne gültigen Parameter");
			return MainFactory.Singleton.GetBusinessType((Type)presentationType);
		}

		private void SaveSessionData()
		{
			MainFactory.Singleton.SaveSessionData();
		}

		/// <summary>
		/// Shuts down the factory and then writes the session data to its XML file.
		/// </summary>
		private void ShutDown()
		{
			MainFactory.Singleton.ShutDown();
			SessionManagerObjectSessionData.Singleton.SaveXmlToFile();
		}

		/// <summary>
		/// Clears the session data and shuts down the factory. ReInitialize must be called
		/// afterwards before objects can be converted again.
		/// </summary>
		private void ReleaseAllCaches()
		{
			SessionManagerObjectSessionData.Singleton.Reset();
			MainFactory.Singleton.ShutDown();
		}

		/// <summary>
		/// Rebuilds the factory after ReleaseAllCaches; DoCommand calls it in a finally.
		/// </summary>
		private void ReInitialize()
		{
			MainFactory.Singleton.Init();
		}

		/// <summary>
		/// Joins names from the root side toward the object, with p_nLevel levels. With C (Id 5)
		/// under B (Id 4) under A (Id 3) and level 3, the result is "A \ B \ C". If C has no
		/// parent, the result is "&lt;?&gt; \ &lt;?&gt; \ C".
		/// </summary>
		private string CreateHierarchicalName(IObjectBase p_psdObj, int p_nLevel)
		{
			StringBuilder sbName = new StringBuilder(2 * p_nLevel);
			IObjectBase currentObj = p_psdObj;
			for (int level = p_nLevel - 1; level >= 0; level--)
			{
				if (currentObj != null)
				{
					// An object with Id <= 0 adds no name but is still passed through on the way
					// to its parent.
					if (currentObj.Id > 0)
						sbName.Insert(0, currentObj.Name);
					currentObj = currentObj.Parent;
				}
				else
				{
					sbName.Insert(0, m_csMissedObjectName);
				}

				bool addSeparator = false;
				if (level > 0)
				{
					addSeparator = true;
					// No separator is written in front of a next object whose Id is <= 0, because
					// that object adds no name.
					if (currentObj != null && currentObj.Id <= 0)
						addSeparator = false;
				}
				if (addSeparator)
					sbName.Insert(0, m_csHierarchicalNameSeparator);
			}
			return sbName.ToString();
		}

		/// <summary>
		/// Lets the context object replace Data with a table of its own choice, for example a
		/// clone, before validation. Context must already be an ObjectBase.
		/// </summary>
		private void OptionalSendCloneAttributeTableToValidation(CommandObject cmdObject)
		{
			ObjectBase presentationObj = cmdObject.Context as ObjectBase;
			cmdObject.Data = presentationObj.OptionalCloneAttributeTableBeforeValidation(cmdObject.Data as AttributeTable);
		}

		/// <summary>
		/// Gives the context object the table back after validation and stores whatever it returns
		/// in Data.
		/// </summary>
		private void OptionalReplaceCloneAttributeTableAfterValidation(CommandObject cmdObject)
		{
			ObjectBase presentationObj = cmdObject.Context as ObjectBase;
			cmdObject.Data = presentationObj.OptionalReplaceCloneAttributeTableAfterValidation(cmdObject.Data as AttributeTable);
		}

		/// <summary>
		/// Connects the business manager as the lower layer and runs two checks. Only an unexpected
		/// exception makes the test return false; a wrong status or result is printed as an error
		/// while the method still returns true.
		/// </summary>
		public static bool ModulTest()
		{
			PrintManager printManager = PrintManager.Singleton;
			Singleton.LowerLayer = Business.Manager.Singleton;

			printManager.AddHeading(1, "Presentation.Manager.ModulTest()");
			printManager.AddHeading(2, "Try bad CommandType");
			try
			{
				CommandObject cmdBad = new CommandObject((CommandObject.CommandType)(-1));
				Singleton.DoCommand(cmdBad);
			}
			catch (Exception ex)
			{
				// The exact type is compared, so even a subclass of InfoException counts as a
				// failure.
				if (ex.GetType() != typeof(InfoException))
				{
					printManager.AddError("Unexpected Exception: " + ex.ToString());
					return false;
				}
				printManager.AddText("Expected Exception found: " + ex.ToString());
			}

			printManager.AddHeading(2, "Try GetObject(DataBaseDummy) Command");
			try
			{
				CommandObject cmdGetProject = new CommandObject(CommandObject.CommandType.GetObject);
				// Asks for the dummy database object with Id -1 and expects a DataBaseDummy as
				// Result.
				cmdGetProject.Data = new ObjectIdentifier(-1, ObjectType.DataBaseDummy);
				Singleton.DoCommand(cmdGetProject);
				if (cmdGetProject.Status != CommandObject.CommandStatus.Ok)
					printManager.AddError("cmdGetProject.Status = " + cmdGetProject.Status.ToString());
				if (cmdGetProject.Result == null)
					printManager.AddError("cmdGetProject.Result = null");
				else if (cmdGetProject.Result.GetType() != typeof(DataBaseDummy))
					printManager.AddError("cmdGetProject.Result = " + cmdGetProject.Result.GetType().ToString());
			}
			catch (Exception ex)
			{
				printManager.AddError("Unexpected Exception: " + ex.ToString());
				return false;
			}
			return true;
		}
		#endregion Methods
	}

	/// <summary>
	/// An ArrayList of IObjectBase entries that can be filled out of order by index.
	/// </summary>
	public class ObjectBaseCollection
	{
		private ArrayList m_ArrayList;

		public ObjectBaseCollection()
		{
			m_ArrayList = new ArrayList();
		}

		public ObjectBaseCollection(int capacity)
		{
			m_ArrayList = new ArrayList(capacity);
		}

		public int Count
		{
			get { return m_ArrayList.Count; }
		}

		public void Add(IObjectBase obj)
		{
			m_ArrayList.Add(obj);
		}

		public IObjectBase this[int nIndex]
		{
			get { return (IObjectBase)m_ArrayList[nIndex]; }
			// Writing beyond the end first pads the list with nulls, so setting [4] on an empty
			// list gives five entries with only the last one set. Reading beyond the end throws,
			// as ArrayList does.
			set
			{
				while (m_ArrayList.Count <= nIndex)
					m_ArrayList.Add(null);
				m_ArrayList[nIndex] = value;
			}
		}
	}
}
