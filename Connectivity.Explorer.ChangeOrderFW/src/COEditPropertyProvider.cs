/*
 * Supplies change-order support for the generic edit-properties flow. It picks change orders
 * through an advanced search and reserves them with EditChangeOrder. Reservations are released
 * with UndoEditChangeOrder. UpdateEntity reserves and reloads the change order, turns the
 * requested changes into parallel id and value arrays, and sends them in one COServices update. It
 * then reloads the user-defined properties and clears the property cache. On failure it undoes the
 * reservation. Each requested change yields one Result that carries the old value captured
 * beforehand, and every Result shares one success flag and message.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.Dialogs;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Services.Document;
using Connectivity.Services.Item;
using Connectivity.Services.ChangeOrder;
using Connectivity.Request.Foundation.Requests;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Document.Currency;
using Connectivity.Explorer.Framework;
using Connectivity.Common;
using Connectivity.Explorer.Foundation.Utils;
using Connectivity.Request.Common.Currency;
using Connectivity.Explorer.Admin.NewItem;
using static Autodesk.DataManagement.Client.Framework.Library;
using System.Linq;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Connectivity.Explorer.Admin;
using Autodesk.DataManagement.Client.Framework.Currency;
using Connectivity.ClientShared.Doc.Presentation.API.Dialogs;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public class COEditPropertyProvider : IEditPropertiesProvider
    {
        #region Constants
        /// <summary>
        /// Compared with both the raw exception message and the parsed error code; a match is
        /// reported with the attachment-file-not-available text.
        /// </summary>
        private const string CO_ATTACHMENT_NOTAVAILABLE_ERRORCODE = "180";
        #endregion
        #region Implement IEditPropertiesProvider

        public string GetAddMenuText()
        {
            return Resource.editPropertiesAddChangeOrderMenuText;
        }
        // Perform an Add to change the list of entities (return empty result if user cancels)
        public List<Connectivity.Request.Foundation.Currency.IEntity> GetEntitiesToAdd()
        {
            List<IEntity> result = new List<IEntity>();
            // The search dialog starts on the change-order provider, allows several selections and
            // closes on a double click.
            AdvancedSearchForm mf = new AdvancedSearchForm(true, true);
            mf.MultiSelect = true;
            mf.CloseOnDoubleClick = true;
            mf.SetInitialSearchProvider(ExplorerApp.PropertyManager.GetProviderCache(typeof(ChangeOrderExplorerObject)));
            
            if (mf.ShowDialog() == DialogResult.OK)
            {
                foreach (IExplorerObject explorerObject in mf.SelectionSet.Objects)
                {
                    // Only selected objects whose contained object is an IEntity are returned; a
                    // cancelled dialog gives an empty list.
                    if (explorerObject.ContainedObject is IEntity)
                    {
                        result.Add(explorerObject.ContainedObject as IEntity);
                    }
                }
            }
            return result;
        }

        // Perform a Reserve on the entities
        public List<Connectivity.Request.Foundation.Currency.IEntity> ReserveEntities(List<Connectivity.Request.Foundation.Currency.IEntity> entitiesToReserve,
                                                                                           out Dictionary<IEntity, RequestStringInformation> restrictions)
        {
            // Always created, and it gains at most one entry per change order whose reservation
            // failed.
            restrictions = new Dictionary<IEntity, RequestStringInformation>();
            List<ChangeOrder> entities = new List<ChangeOrder>();

            foreach (IEntity entity in entitiesToReserve)
            {
                ChangeOrder changeOrder = entity as ChangeOrder;
                // Entities that are not change orders are skipped; they are neither reserved nor
                // listed as restricted.
                if (changeOrder != null)
                {
                    ChangeOrder reservedChangeOrder = null;
                    try
                    {
                        reservedChangeOrder = ChangeOrderMgr.Instance.EditChangeOrder(changeOrder.Id);
                    }
                    catch (Exception ex)
                    {
                        // Error checks run in a fixed order: the attachment code first, then 401,
                        // then parsed restrictions, then the plain exception title and message.
                        if (ex.Message == CO_ATTACHMENT_NOTAVAILABLE_ERRORCODE || ExceptionParser.GetErrorCode(ex).Trim() == CO_ATTACHMENT_NOTAVAILABLE_ERRORCODE)
                        {
                            restrictions.Add(changeOrder, new RequestStringInformation(Resource.IDS_CO_ATTACH_FILE_ERROR, Resource.IDS_CO_ATTACH_FILE_ERROR_FILE_NOT_AVAILABLE));
                        }
                        else if (ExceptionParser.GetErrorCode(ex).Trim().Equals("401"))
                        {
                            // For 401 the exception's own title and message become the restriction
                            // and reason.
                            string restriction = ExceptionParser.GetTitle(ex);
                            string reason = ExceptionParser.GetMessage(ex);
                            restrictions.Add(changeOrder, new RequestStringInformation(restriction, reason));
                        }
                        else
                        {
                            var exceptionRestrictions = ExceptionParser.GetRestrictions(ex);
                            // When the exception carries several restrictions, only the first one
                            // is stored, because the dictionary key is the change order.
                            if (exceptionRestrictions.Count > 0)
                            {
                                foreach(ExceptionRestriction item in exceptionRestrictions)
                                {
                                    string restriction;
                                    string reason;
                                    CORestrictionUtility.GenerateRestrictionAndReason(item, out restriction, out reason);
                                    // One entry per change order: the first restriction is reported.
                                    if (!restrictions.ContainsKey(changeOrder))
                                        restrictions.Add(changeOrder, new RequestStringInformation(restriction, reason));
                                }
                            }
                            else
                            {
                                string restriction = ExceptionParser.GetTitle(ex);
                                string reason = ExceptionParser.GetMessage(ex);
                                restrictions.Add(changeOrder, new RequestStringInformation(restriction, reason));
                            }
                        }
                    }

                    // Only successful reservations are returned, and it is the object from the
                    // server that is returned, not the input one.
                    if (reservedChangeOrder != null)
                    {
                        entities.Add(reservedChangeOrder);
                    }
                }
            }

            // The change orders are copied into a new IEntity list because List<ChangeOrder>
            // cannot be returned as List<IEntity>.
            List<IEntity> result = new List<IEntity>();
            foreach(var entity in entities)
            {
                result.Add(entity);
            }
            return result;
        }

        // Perform a Remove Reservation on the entities
        public List<Connectivity.Request.Foundation.Currency.IEntity> RemoveReservations(List<Connectivity.Request.Foundation.Currency.IEntity> entites)
        {
            List<IEntity> removedEntities = new List<IEntity>();
            foreach (IEntity entity in entites)
            {
                if (entity is ChangeOrder)
                {
                    ChangeOrder co = (ChangeOrder)entity;
                    // Nothing is caught here, so an exception stops the loop, and change orders
                    // undone before it stay undone.
                    ChangeOrder removedReservedEntity = ChangeOrderMgr.Instance.UndoEditChangeOrder(co.Id);
                    removedEntities.Add(removedReservedEntity);
                }
            }
            return removedEntities;
        }

        public bool IsPropertyEditableForEntity(IEntity entity, PropertyDefinition propDef)
        {
            // Every property is reported as editable for every entity.
            return true;
        }

        // Perform an Edit Properties on the entity.  Returns null if the change order could not be edited
        public IEntity UpdateEntity(IEntity entity, Dictionary<PropertyDefinition, object> changes, bool syncOnly, string newIterationComment, out List<Result> results)
        {
            // If the entity is not a ChangeOrder, reading its Id throws inside the try; the result
            // is then null, and every Result carries the exception message.
            ChangeOrder updatedCO = entity as ChangeOrder;
            // Holds the failure message; an empty value means the update succeeded.
            string updatedOldValue = string.Empty;
            ChangeOrder EditedCO = null;
            // Filled by GetAddedAndModifiedProperties with each user-defined property's value
            // before the update, keyed by property definition id.
            Dictionary<long, object> propDefIdToOldValue = new Dictionary<long, object>();
            try
            {
                EditedCO = ChangeOrderMgr.Instance.EditChangeOrder(updatedCO.Id);
                // Reloaded by id after the reservation so the later steps work on current server
                // data.
                EditedCO = COServices.Instance.GetChangeOrderGroupById(ConnectionManager.Instance.Connection, EditedCO.Id);
                List<PropertyItem> addedAndModifiedProperties = GetAddedAndModifiedProperties(EditedCO, changes, ref propDefIdToOldValue);
                // Parallel arrays: position i pairs a property definition id with its new value.
                long[] PropertyDefinitionsIds = new long[addedAndModifiedProperties.Count];
                object[] PropertyValues = new object[addedAndModifiedProperties.Count];
                int index = 0;
                foreach (var item in addedAndModifiedProperties)
                {
                    PropertyDefinitionsIds[index] = item.PropertyDefinitionID;
                    if (item.Value is DateTime)
                    {
                        DateTime tempdateTime = (DateTime)item.Value;
                        // Unspecified or Utc values are relabelled Local without shifting the
                        // clock time, so 10:00 Utc is sent as 10:00 Local.
                        if (tempdateTime.Kind != DateTimeKind.Local)
                        {
                            tempdateTime = DateTime.SpecifyKind(tempdateTime, DateTimeKind.Local);
                        }
                        PropertyValues[index++] = tempdateTime;
                    }
                    else
                    {
                        PropertyValues[index++] = item.Value;
                    }

                }
                // Sends every change for this one change order in a single call.
                COServices.Instance.UpdateChangeOrderProperties(ConnectionManager.Instance.Connection, new long[] { EditedCO.Id }, PropertyDefinitionsIds, PropertyValues);
                if (EditedCO != null)
                {
                    // The stored values are reloaded so the returned entity shows them, and the
                    // property cache is cleared so later reads fetch fresh values.
                    EditedCO.PropertyItems = GetExistingUDPs(EditedCO.Id);
                    ClearPropertyCache requestReq = new ClearPropertyCache(ConnectionManager.Instance.Connection, EditedCO);
                    RequestRuntimeManager.Instance.RequestExecutor.Execute(requestReq);
                }

            }
            catch (System.Exception ex)
            {
                if (EditedCO != null)
                {
                    // Releases the reservation taken above when any later step fails.
                    ChangeOrderMgr.Instance.UndoEditChangeOrder(EditedCO.Id);
                }
                updatedOldValue = ExceptionParser.GetMessage(ex);
            }

            // Falls back to the name of the entity passed in when the edit did not get far enough
            // to load the change order.
            string coName = EditedCO != null ? EditedCO.Name : updatedCO?.Name;
            results = new List<Result>();
            if (changes != null && changes.Count > 0)
            {
                foreach (KeyValuePair<PropertyDefinition, object> keypair in changes)
                {
                    // Every change shares this flag, so one failure marks all of them as failed
                    // with the same message.
                    bool isPropertyChanged = string.IsNullOrEmpty(updatedOldValue);
                    string message = isPropertyChanged ? Resource.IDS_EDIT_PROPERTY_SUCCESSFULLY : updatedOldValue;
                    // A property that had no existing user-defined value gets an empty string as
                    // its old value.
                    object oldValue = propDefIdToOldValue.Keys.Contains(keypair.Key.Id) ? propDefIdToOldValue[keypair.Key.Id] : string.Empty;
                    results.Add(new Result(
                            coName,
                            keypair.Key.DisplayName,
                            isPropertyChanged,
                            oldValue,
                            keypair.Value,
                            message));
                }
            }
            else
            {
                // An empty or null change set still yields one successful Result, with no property
                // name and a no-changes message.
                results.Add(new Result(coName, null, true,null,null, Resource.IDS_EDIT_PROPERTY_NO_CHANGES));
            }

            if (EditedCO == null)
            {
                return null;
            }
            return EditedCO;
        }
        /// <summary>
        /// Has two side effects besides its return value: it sets co.PropertyItems and records old
        /// values into the dictionary passed in.
        /// </summary>
        private List<PropertyItem> GetAddedAndModifiedProperties(ChangeOrder co, Dictionary<PropertyDefinition, object> changes, ref Dictionary<long, object> propDefIdToOldValue)
        {            
            List<PropertyItem> AddedAndModifiedProperties = new List<PropertyItem>();
            List<PropertyItem> allProperties = GetExistingUDPs(co.Id);
            co.PropertyItems = allProperties;
            foreach (var prop in allProperties)
            {
                // A repeated definition id keeps the last value read.
                if (propDefIdToOldValue.Keys.Contains(prop.PropertyDefinitionID))
                {
                    propDefIdToOldValue[prop.PropertyDefinitionID] = prop.Value;
                }
                else
                {
                    propDefIdToOldValue.Add(prop.PropertyDefinitionID, prop.Value);
                }
            }
            // If the changes list contains a value for the specified property ID then add the property as an add/modify to the AddedAndModifiedProperties Varible
            foreach (PropertyDefinition propertydefinitions in changes.Keys)
            {
               
                // Declared inside the loop, so each PropertyItem is created with 0 as its first
                // argument.
                int ParFileId = 0;

                PropertyItem Property = new PropertyItem(
                     (long)ParFileId++,
                    propertydefinitions,
                    changes[propertydefinitions]);
                // Every key in changes is sent, whether or not its value differs from the current
                // one.
                AddedAndModifiedProperties.Add(Property);
            }

            return AddedAndModifiedProperties;
        }
        private List<PropertyItem> GetExistingUDPs(long coId)
        {
            List<PropertyItem> propertyItems = new List<PropertyItem>();
            // Asks only for user-defined property definitions of the "CO" entity class.
            GetPropertyDefinitions getPropertyDefinitions = new GetPropertyDefinitions(ConnectionManager.Instance.Connection, "CO");
            getPropertyDefinitions.FilterByUserDefinedOnly = true;
            RequestRuntimeManager.Instance.RequestExecutor.Execute(getPropertyDefinitions);
            PropertyDefinitionDictionary propDefDictionary = getPropertyDefinitions.Result;
            List<long> propertyId = new List<long>();
            foreach (PropertyDefinition propertydefinition in propDefDictionary.Values)
            {
                propertyId.Add(propertydefinition.Id);
            }
            List<long> coIds = new List<long>();
            coIds.Add(coId);
            // With no user-defined definitions the server is not queried and an empty list is
            // returned.
            if (propDefDictionary != null && propDefDictionary.Count != 0)
            {
                propertyItems = COServices.Instance.GetPropertiesByChangeOrderId(ConnectionManager.Instance.Connection, coIds, propertyId);
            }
            return propertyItems;
        }

        #endregion
    }
}
