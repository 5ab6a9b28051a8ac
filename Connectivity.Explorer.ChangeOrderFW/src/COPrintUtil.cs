/*
 * Builds and previews a printable summary of a change order. Print finds an XSLT style sheet named
 * in the app settings, shows a dialog where the user picks report sections, then fills an
 * ECOReport from the change order and from server queries. That report is serialized to XML,
 * transformed into HTML and shown in a print preview. The private Get* methods all write into the
 * shared m_printDocument and most read m_printCOSummary, so they only work after Print has created
 * both. The nested classes set the XML shape the style sheet reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using Connectivity.Explorer.Framework;
using Connectivity.Common;
using Connectivity.Common.Vault;
using Connectivity.Explorer.ChangeOrderObjects.Forum;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Foundation.Requests;
using Connectivity.Services.ChangeOrder;
using Autodesk.DataManagement.Client.Framework.Forms;
using Connectivity.Application.VaultBase;
using System.IO;
using System.Windows.Forms;
using Connectivity.Explorer.Item;
using Connectivity.Request.Common;
using Connectivity.Services.Document;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.ChangeOrderFW
{
   /// <summary>
   /// Keeps state for one print run at a time; the private helpers share the report and dialog
   /// choices through fields rather than parameters.
   /// </summary>
   public class COPrintUtil
   {
      /// <summary>
      /// Report being filled for the current run; it is replaced on each accepted dialog and is
      /// null before the first one, so the Get* helpers must not run outside Print.
      /// </summary>
      private ECOReport m_printDocument;
      /// <summary>
      /// Choices from the summary dialog; GetTableProperties reads its check flags to pick
      /// sections, and Print takes the report title from it.
      /// </summary>
      private PrintCOSummary m_printCOSummary;
      /// <summary>
      /// Change order being printed; the Get* helpers dereference it and its members without null
      /// checks.
      /// </summary>
      private ChangeOrder m_changeOrder;

      /// <summary>
      /// Leaves the change order null, so assign ChangeOrder before calling Print.
      /// </summary>
      public COPrintUtil()
      {
      }

      public COPrintUtil(ChangeOrder co)
      {
         m_changeOrder = co;
      }

      public ChangeOrder ChangeOrder
      {
         get { return m_changeOrder; }
         set { m_changeOrder = value; }
      }

      /// <summary>
      /// Any exception raised in here, from server calls, XML, the transform or the preview, is
      /// caught and shown through Library.ShowError instead of reaching the caller. The parent
      /// control is used only for the preview window.
      /// </summary>
      public void Print(Control parent)
      {
         try
         {
            // The configured path is tried as given first, then resolved against the folder of the
            // executing assembly's first module. Example: a setting of Report.xsl with that module
            // in C:\App\bin is retried as C:\App\bin\Report.xsl. A missing setting also ends in
            // the error message, because neither candidate names an existing file.
            string defaultTransformFile = System.Configuration.ConfigurationManager.AppSettings["ECOReportStyleSheet"];
            if (!System.IO.File.Exists(defaultTransformFile))
            {
               string exeDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
               string newDefaultTransFile = exeDir + @"\" + defaultTransformFile;
               if (!System.IO.File.Exists(newDefaultTransFile))
               {
                  // Both lookups failed, so the error names the configured value and Print returns
                  // before any dialog or server call.
                  Library.ShowError(string.Format(Resource.ECOReportUnableLoadTemplate, defaultTransformFile), Resource.ECOReportUnableLoadTemplateTitle);
                  return;
               }
               defaultTransformFile = newDefaultTransFile;
            }

            // Modal dialog; only OK continues. The Dispose call further down is skipped if an
            // exception is thrown before it.
            PrintCOSummaryDialog printCOSummaryDialog = new PrintCOSummaryDialog(m_changeOrder);
            printCOSummaryDialog.ShowDialog();
            if (printCOSummaryDialog.DialogResult == DialogResult.OK)
            {
               m_printCOSummary = printCOSummaryDialog.PrintCOSummary;

               // A new report for each run, so sections from an earlier print cannot carry over
               // into this one.
               m_printDocument = new ECOReport();
               m_printDocument.ReportTitle = m_printCOSummary.ReportTitleTextEdit;
               // Must run after the title is set and before GenerateReport, which serializes
               // whatever has been filled in by then.
               GetPrintProperties();

               string xmlData = m_printDocument.GenerateReport();

               XmlTextReader xmlReader = new XmlTextReader(new StringReader(xmlData));
               // Whitespace-only nodes are dropped while reading, so the style sheet sees no text
               // nodes between elements.
               xmlReader.WhitespaceHandling = WhitespaceHandling.None;

               //load the Xslt
               System.Xml.Xsl.XslCompiledTransform xslDoc = new System.Xml.Xsl.XslCompiledTransform();
               // The style sheet is compiled on every print and only after all data is gathered,
               // so a broken style sheet is reported after the server queries have already run.
               xslDoc.Load(defaultTransformFile);

               XPathDocument srcXmlDoc = new XPathDocument(xmlReader);

               string html;
               using (MemoryStream memStream = new MemoryStream())
               {
                  xslDoc.Transform(srcXmlDoc, null, memStream);

                  // GetBuffer returns the stream's whole underlying array, which is usually longer
                  // than what was written, so only Length bytes are decoded. Example: 5000 bytes
                  // written into an 8192-byte buffer decodes just the first 5000.
                  byte[] buffer = memStream.GetBuffer();
                  html = System.Text.Encoding.UTF8.GetString(buffer, 0, (int)memStream.Length);
               }

               // Lets queued window messages be handled before the preview window opens.
               System.Windows.Forms.Application.DoEvents();
               HtmlPrintForm.ShowIEPrintPreview(parent, html);
            }

            printCOSummaryDialog.Dispose();
         }
         catch (Exception ex)
         {
            Library.ShowError(ex, null);
         }
      }

      /// <summary>
      /// General header data comes first, then the optional table sections chosen in the dialog.
      /// </summary>
      private void GetPrintProperties()
      {
         GetGeneralProperties();
         GetTableProperties();
      }

      /// <summary>
      /// Fills the title, description and fixed property rows. Every row gets Id 0 and an empty
      /// Name, and rows appear in the order added: number, state, due date, submitted by, date
      /// submitted.
      /// </summary>
      private void GetGeneralProperties()
      {
         m_printDocument.SectionTitles.ECOProperties = Resource.IDS_PRINT_ECO_PROPERTIES;
         m_printDocument.HeaderTitle.Label = Resource.IDS_PRINT_CO_TITLE;
         m_printDocument.HeaderTitle.Value = ChangeOrder.Title;
         m_printDocument.HeaderDescription.Label = Resource.IDS_PRINT_DETAILED_DESCRIPTION;
         // Splits only on CRLF and keeps empty entries, so "a\r\n\r\nb" becomes three values "a",
         // "", "b"; a lone LF stays inside one entry.
         m_printDocument.HeaderDescription.Values = ChangeOrder.Description.Split(new string[] { "\r\n" }, StringSplitOptions.None);

         m_printDocument.ECOProperties.Add(new Property(0, string.Empty, Resource.IDS_PRINT_CO_NUMBER, ChangeOrder.Number));
         string state;
         // A null StateName prints the resource text for the open state; otherwise the display
         // name is printed, not StateName itself.
         if (ChangeOrder.StateName == null)
         {
            state = Resource.IDS_OPEN_STATE;
         }
         else
         {
            state = ChangeOrder.StateDisplayName;
         }
         m_printDocument.ECOProperties.Add(new Property(0, string.Empty, Resource.IDS_PRINT_STATE, state));
         // Short date in the current culture's format.
         m_printDocument.ECOProperties.Add(new Property(0, string.Empty, Resource.IDS_PRINT_DUE_DATE, ChangeOrder.ApprovalDeadline.ToShortDateString()));
         string submitBy;
         // A missing submitter prints as empty text rather than being left out.
         if (ChangeOrder.SubmittedByUserName == null)
         {
            submitBy = string.Empty;
         }
         else
         {
            submitBy = ChangeOrder.SubmittedByUserName;
         }
         m_printDocument.ECOProperties.Add(new Property(0, string.Empty, Resource.IDS_PRINT_SUBMITTED_BY, submitBy));

         string dateSubmitted;
         // A submit date on the same day as DateTime.MinValue counts as never submitted and prints
         // empty; other dates print date and time in the current culture.
         if (ChangeOrder.SubmitEnteredDate.Date == DateTime.MinValue.Date)
         {
            dateSubmitted = string.Empty;
         }
         else
         {
            dateSubmitted = ChangeOrder.SubmitEnteredDate.ToString();
         }
         m_printDocument.ECOProperties.Add(new Property(0, string.Empty, Resource.IDS_PRINT_DATE_SUBMITTED, dateSubmitted));
      }

      /// <summary>
      /// Each checked option fills its sections; an unchecked one leaves that section title null
      /// and its lists empty. The associated-records option fills both the items and the files
      /// sections.
      /// </summary>
      private void GetTableProperties()
      {
         if (m_printCOSummary.AssociatedRecordsListIsChecked)
         {
            GetAssociatedItemsTableProperty();
            GetAssociatedFilesTableProperty();
         }
         if (m_printCOSummary.PropertyListIsChecked)
         {
            GetPropertiesTableProperty();
         }
         if (m_printCOSummary.CommentsListIsChecked)
         {
            GetCommentsTableProperty();
         }
         if (m_printCOSummary.AttachfileListIsChecked)
         {
            GetAttachedFilesTableProperty();
         }
         if (m_printCOSummary.RoutingListIsChecked)
         {
            GetRoutingParticipantsTableProperty();
         }
      }

      /// <summary>
      /// Builds one AssociatedRecord per item revision plus a matching explorer object, keyed by
      /// master id so GetProperties can attach values. Two revisions with the same RecordMasterId
      /// make Dictionary.Add throw, which ends the print through Print's catch.
      /// </summary>
      private void GetAssociatedItemsTableProperty()
      {
         m_printDocument.SectionTitles.AssociatedItems = Resource.IDS_PRINT_ASSOCIATED_ITEMS;
         List<IExplorerObject> associatedItemList = new List<IExplorerObject>();
         Dictionary<long, AssociatedRecord> masterIdToAssociatedRecordMap = new Dictionary<long, AssociatedRecord>();

         // Skips the server call when the change order has no item iterations.
         if (ChangeOrder.ItemIterationIds.Count > 0)
         {
            var itemRevList = ItemServices.Instance.GetItemRevisionsByItemIterationIds(ConnectionManager.Instance.Connection, ChangeOrder.ItemIterationIds);
            foreach (var itemRevision in itemRevList)
            {
               var associatedRecord = new COAssociatedRecordItem(itemRevision, ChangeOrder.Id);
               var ar = new AssociatedRecord(associatedRecord.RecordIterationId, associatedRecord.Name);
               m_printDocument.AssociatedItems.Add(ar);
               associatedItemList.Add(associatedRecord);
               masterIdToAssociatedRecordMap.Add(associatedRecord.RecordMasterId, ar);
            }
         }
         // With the as cast, a registered type of another class gives null and the next line
         // throws.
         var associatedRecType = ExplorerApp.Application.ExplorerTypeManager[typeof(ICOAssociatedRecord)] as COAssociatedRecordObjectType;
         // Items use every provider in the associated-items provider list when choosing columns.
         GetProperties(associatedRecType.AssociatedItemsPropProvider.Providers, associatedItemList, masterIdToAssociatedRecordMap, typeof(ItemRevisionExplorerObject));
      }

      /// <summary>
      /// Same flow as the items section, but for file versions, and it uses a single property
      /// provider.
      /// </summary>
      private void GetAssociatedFilesTableProperty()
      {
         m_printDocument.SectionTitles.AssociatedFiles = Resource.PrintCO_AssociatedFilesTitle;

         List<IExplorerObject> associatedFileList = new List<IExplorerObject>();
         Dictionary<long, AssociatedRecord> masterIdToAssociatedRecordMap = new Dictionary<long, AssociatedRecord>();

         List<FileVersion> fileVerList = null;
         if (ChangeOrder.FileVersionIds.Count > 0)
         {
            // Only queries the server when there are version ids; otherwise the loop runs over an
            // empty list.
            fileVerList = DocServices.Instance.GetFileVersionsByIDs(ConnectionManager.Instance.Connection, ChangeOrder.FileVersionIds.ToArray());
         }
         else
         {
            fileVerList = new List<FileVersion>();
         }
         foreach (var fileVersion in fileVerList)
         {
            // Cloaked files are left out of the printed list and out of the property lookup.
            if (!fileVersion.File.Cloaked)
            {
               var associatedRecord = new COAssociatedRecordFile(fileVersion, ChangeOrder.Id);
               var ar = new AssociatedRecord(associatedRecord.RecordIterationId, associatedRecord.Name);
               m_printDocument.AssociatedFiles.Add(ar);
               associatedFileList.Add(associatedRecord);
               masterIdToAssociatedRecordMap.Add(associatedRecord.RecordMasterId, ar);
            }
         }

         var associatedRecType = ExplorerApp.Application.ExplorerTypeManager[typeof(ICOAssociatedRecord)] as COAssociatedRecordObjectType;

         var providers = new List<PropertyProvider>();
         providers.Add(associatedRecType.AssociatedFilesPropertyProvider);

         GetProperties(providers, associatedFileList, masterIdToAssociatedRecordMap, typeof(FileExplorerObject));
      }

      /// <summary>
      /// Picks columns from the persisted "Associated Records" grid layout, fetches values for all
      /// records in one request, and appends display values to the matching AssociatedRecord
      /// through the master-id map. Nothing is fetched when there are no records or no columns.
      /// </summary>
      private void GetProperties(IList<PropertyProvider> providers, List<IExplorerObject> associatedRecords, Dictionary<long, AssociatedRecord> masterIdToAssociatedRecordMap, Type objectType)
      {
         var associatedRecType = ExplorerApp.Application.ExplorerTypeManager[typeof(ICOAssociatedRecord)] as COAssociatedRecordObjectType;
         Type persistedGridStateType = associatedRecType.PropertyProvider.ValueProvider.GetPersistentGridStateType("Associated Records");
         // The as cast yields null for any other object type, and the column scan then fails on
         // gridState.Columns.
         GridState gridState = Connectivity.Explorer.Framework.ExplorerApp.Application.PersistenceObjMgr.Acquire("Associated Records", persistedGridStateType) as GridState;
         List<PropertyDefinition> propDefs = GetWillPrintedPropertiesForAssociatedRecords(providers, gridState, objectType);

         if (associatedRecords.Count > 0 && propDefs.Count > 0)
         {
            // Values come from a provider copy for the associated-record type; the providers
            // passed in are used only to choose definitions.
            PropertyProvider associatedItemsProvider = ExplorerApp.PropertyManager.GetProviderCopy(typeof(ICOAssociatedRecord));

            PropertyProvider.PropertyRetrievalArguments args = new PropertyProvider.PropertyRetrievalArguments(associatedRecords, propDefs);
            PropertyProvider.PropertyRetrievalValues retrievedValues = associatedItemsProvider.ValueProvider.GetPropertyValues(args);

            // update the float records with properties
            foreach (var record in retrievedValues.ExplorerObjects)
            {
               var currentRecord = record as ICOAssociatedRecord;
               if (currentRecord != null)
               {
                  // The indexer throws KeyNotFoundException for a master id that was never mapped;
                  // the null check only covers a null stored entry.
                  AssociatedRecord ar = masterIdToAssociatedRecordMap[currentRecord.RecordMasterId];
                  if (ar != null)
                  {
                     var keys = retrievedValues.GetValueKeys(record);
                     foreach (PropertyDefinition propDef in propDefs)
                     {
                        // Null values add no Property, so records can carry different numbers of
                        // properties; those present follow the column order in propDefs.
                        var value = retrievedValues.GetValue(record, propDef.SystemName);
                        if (value != null)
                        {
                           Property property = new Property(propDef.Id, string.Empty, propDef.DisplayName, ItemUI.GetDisplayValue(value, propDef.DataType));
                           ar.AssociatedProperties.Add(property);
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Loads the user-defined property definitions of the change-order type, fetches their values
      /// for this one change order, and lists them sorted by definition id.
      /// </summary>
      private void GetPropertiesTableProperty()
      {
         m_printDocument.SectionTitles.Properties = Resource.IDS_PRINT_PROPERTIES;
         var propertyIds = new List<long>();
         PropertyDefinitionDictionary propertyDefinitionDictionary = null;
         var propertyDefDict = new Dictionary<long, PropertyDefinition>();
         List<PropertyItem> propertyItemList = null;

         // retrieve the property definitions for the object type
         GetPropertyDefinitions request = new GetPropertyDefinitions(ConnectionManager.Instance.Connection, "CO");
         request.FilterByUserDefinedOnly = true;
         RequestRuntimeManager.Instance.RequestExecutor.Execute(request);
         propertyDefinitionDictionary = request.Result;
         // Indexed by id for the lookup below; a repeated id keeps the last definition.
         foreach (var propertyDefinition in propertyDefinitionDictionary.Values)
         {
            propertyIds.Add(propertyDefinition.Id);
            propertyDefDict[propertyDefinition.Id] = propertyDefinition;
         }

         var objectIds = new List<long>();
         objectIds.Add(ChangeOrder.Id);

         // With no definitions there is nothing to request, so the server is not called.
         if (propertyIds.Count == 0)
         {
            propertyItemList = new List<PropertyItem>();
         }
         else
         {
            propertyItemList = COServices.Instance.GetPropertiesByChangeOrderId(ConnectionManager.Instance.Connection, objectIds, propertyIds);
         }

         foreach (PropertyItem propItem in propertyItemList)
         {
            PropertyDefinition propDef = null;
            // Values whose definition id was not returned above are dropped.
            propertyDefDict.TryGetValue(propItem.PropertyDefinitionID, out propDef);

            if (propDef != null)
            {
               PropertyItem propertyItem = new PropertyItem(propItem.ObjectID, propDef, propItem.Value);
               Property p = new Property(propertyItem.PropertyDefinitionID, string.Empty, propDef.DisplayName, ItemUI.GetDisplayValue(propertyItem.Value, propertyItem.ValueType));
               m_printDocument.Properties.Add(p);
            }
         }

         // Sorted by definition Id, not by display name; OrderBy is stable, so equal ids keep
         // their retrieval order.
         m_printDocument.Properties = (m_printDocument.Properties.OrderBy(prop => prop.Id)).ToList();
      }

      /// <summary>
      /// Takes columns from the persisted "Message Board Tree" layout and builds one Comment per
      /// message board message. The message text is fetched with the other columns but printed as
      /// the comment body, not as a column.
      /// </summary>
      private void GetCommentsTableProperty()
      {
         m_printDocument.SectionTitles.Comments = Resource.IDS_PRINT_COMMENTS;

         List<Connectivity.Services.ChangeOrder.Message> messages = m_changeOrder.MsgBoard(ConnectionManager.Instance.Connection).GetAllMessage();

         PropertyProvider previewPropDefProvider = ExplorerApp.PropertyManager.GetProviderCache(typeof(MessageExplorerObject));
         Type persistedGridStateType = previewPropDefProvider.ValueProvider.GetPersistentGridStateType("Message Board Tree");
         GridState gridState = Connectivity.Explorer.Framework.ExplorerApp.Application.PersistenceObjMgr.Acquire("Message Board Tree", persistedGridStateType) as GridState;
         List<PropertyDefinition> propertyDefinitions = GetWillPrintedProperties(previewPropDefProvider, gridState);

         PropertyDefinition previewPropDef = previewPropDefProvider.Definitions["ForumMessageText"];
         // Removed so the text does not get a header column; it is still requested below and
         // filled into CommentText.
         if (propertyDefinitions.Contains(previewPropDef))
         {
            propertyDefinitions.Remove(previewPropDef);
         }

         // The extra slot is for the message text id, which is appended after the header loop.
         var propIdList = new List<long>(propertyDefinitions.Count + 1);
         var propDefMap = new Dictionary<long, PropertyDefinition>();
         foreach (var propDef in propertyDefinitions)
         {
            m_printDocument.CommentData.HeaderItems.Add(new Header(propDef.DisplayName));
            propDefMap[propDef.Id] = propDef;
            propIdList.Add(propDef.Id);
         }
         // Added after the headers, so the text is requested but gets no Header entry.
         propDefMap[previewPropDef.Id] = new PropertyDefinition(previewPropDef);
         propIdList.Add(previewPropDef.Id);

         var messageIdList = new List<long>(messages.Count);
         Dictionary<long, Comment> commentHashtable = new Dictionary<long, Comment>();
         foreach (var message in messages)
         {
            var comment = new Comment();
            // Comments are added to the report in message order; the map only gives each message
            // id its Comment for filling in below.
            m_printDocument.CommentData.Comments.Add(comment);
            commentHashtable[message.MessageID] = comment;
            messageIdList.Add(message.MessageID);
         }

         List<PropertyItem> propertyItemList;
         // propIdList always holds at least the message text id, so in practice only an empty
         // message list skips the server call.
         if (messageIdList.Count == 0 || propIdList.Count == 0)
         {
            propertyItemList = new List<PropertyItem>();
         }
         else
         {
            propertyItemList = COServices.Instance.GetPropertiesByMessageId(ConnectionManager.Instance.Connection,
                 messageIdList, propIdList);
         }

         // A property's position in this key list sets its order; the header loop filled
         // propDefMap and HeaderItems from the same definitions, which lines the values up with
         // the columns.
         List<long> headerList = propDefMap.Keys.ToList();
         foreach (var commentKeyValuePair in commentHashtable)
         {
            Comment commentObject = commentKeyValuePair.Value;
            var propItemList = propertyItemList.Where(m => m.ObjectID == commentKeyValuePair.Key);
            // Becomes null when no text value came back for the message; the text value itself is
            // turned into a string with ToString.
            commentObject.CommentText = propItemList.Where(p => p.PropertyDefinitionID == previewPropDef.Id).Select(p => p.Value.ToString()).FirstOrDefault();
            var result = propItemList.Where(p => p.PropertyDefinitionID != previewPropDef.Id)
                  .OrderBy(cp => headerList.IndexOf(cp.PropertyDefinitionID)).ToList();

            result.ForEach(pi =>
            {
               var p = new Property(pi.PropertyDefinitionID, string.Empty, propDefMap[pi.PropertyDefinitionID].DisplayName, ItemUI.GetDisplayValue(pi.Value, pi.ValueType));
               commentObject.CommentProperties.Add(p);
            });
         }
      }

      /// <summary>
      /// Lists explicit attachments plus, for each item on the change order, the first of that
      /// item's files, then fills each file's values for the columns of the persisted "CO Preview"
      /// layout.
      /// </summary>
      private void GetAttachedFilesTableProperty()
      {
         m_printDocument.SectionTitles.AttachedFiles = Resource.IDS_PRINT_ATTACHED_FILES;
         var fileVerList = new List<FileVersion>();
         var fileVerIds = m_changeOrder.AttachedFileVersionIds.ToArray();
         if (fileVerIds != null && fileVerIds.Length > 0)
         {
            fileVerList = DocServices.Instance.GetFileVersionsByIDs(ConnectionManager.Instance.Connection, fileVerIds);
         }

         var itemRevs = new List<ItemRevision>();
         // A failure to load item revisions is ignored; itemRevs stays empty and only the explicit
         // attachments are printed.
         try
         {
            itemRevs = ItemServices.Instance.GetItemRevisionsByItemIterationIds(ConnectionManager.Instance.Connection, m_changeOrder.ItemIterationIds);
         }
         catch (Exception) { }
         Dictionary<long, List<FileAssociateOfCO>> allFilesOfItems = FilesOfCOMgr.Instance.GetAllFilesOfAllItem(itemRevs);

         foreach (var itemId in allFilesOfItems.Keys)
         {
            var filesOfCO = allFilesOfItems[itemId];
            if (filesOfCO != null && filesOfCO.Count > 0)
            {
               // Only the first file per item is added; empty lists and null entries add nothing.
               FileAssociateOfCO fileAOC = filesOfCO[0];
               if (fileAOC != null)
               {
                  fileVerList.Add(fileAOC.FileVer);
               }
            }
         }

         var fileVersions = new List<FileVersionAndPin>();

         Dictionary<long, AttachedFile> idToAttachedFileMap = new Dictionary<long, AttachedFile>();
         List<IEntity> filesVerList = new List<IEntity>(fileVerList.Count);
         foreach (var fileVersion in fileVerList)
         {
            // Each version is wrapped as not pinned for the preview property provider.
            var fv = new FileVersionAndPin(fileVersion, false);
            fileVersions.Add(fv);

            AttachedFile file = new AttachedFile(fileVersion.Id);
            m_printDocument.AttachedFilesData.AttachedFiles.Add(file);
            // The map is keyed by EntityIterationId, while the printed AttachedFile id is the
            // version's Id.
            idToAttachedFileMap[fileVersion.EntityIterationId] = file;
            filesVerList.Add(fileVersion);
         }

         Dictionary<string, Dictionary<Connectivity.Services.Document.File, bool>> files = Connectivity.Explorer.Document.Utilities.TransformArrayListFVPtoHashFVP(fileVersions);

         // The provider is built over the "default" group returned by the transform above.
         var previewPropProvider = new PinnedFileVersionObjectTypePropertyProvider(files["default"], false);

         Type persistedGridStateType = previewPropProvider.ValueProvider.GetPersistentGridStateType("CO Preview");
         GridState gridState = Connectivity.Explorer.Framework.ExplorerApp.Application.PersistenceObjMgr.Acquire("CO Preview", persistedGridStateType) as GridState;
         List<PropertyDefinition> propDefs = GetWillPrintedProperties(previewPropProvider, gridState);

         var idToPropDef = new Dictionary<long, PropertyDefinition>();
         List<PropertyDefinition> filteredPropDefList = new List<PropertyDefinition>(propDefs.Count);
         foreach (PropertyDefinition propDeff in propDefs)
         {
            m_printDocument.AttachedFilesData.HeaderItems.Add(new Header(propDeff.DisplayName));
            filteredPropDefList.Add(propDeff);
            idToPropDef[propDeff.Id] = propDeff;
         }

         // One batched request covers all versions and columns. Each file gets a Property for
         // every column, with no null check on the value, unlike the associated-record sections.
         if (filesVerList.Count > 0 && filteredPropDefList.Count > 0)
         {
            PropertyValues propertyValues = RequestWrapper.GetPropertyValuesWrapper(filesVerList, filteredPropDefList);
            foreach (IEntity entityObj in filesVerList)
            {
               AttachedFile file = idToAttachedFileMap[entityObj.EntityIterationId];
               foreach (PropertyDefinition propDef in filteredPropDefList)
               {
                  var value = propertyValues.GetValue(entityObj, propDef);
                  file.AttachedFileProperties.Add(new Property(propDef.Id, string.Empty, propDef.DisplayName, ItemUI.GetDisplayValue(value, propDef.DataType)));
               }
            }
         }
      }

      /// <summary>
      /// Two fixed headers (user and role); each member holding at least one role becomes one row,
      /// with role names joined by commas.
      /// </summary>
      private void GetRoutingParticipantsTableProperty()
      {
         m_printDocument.SectionTitles.Routing = Resource.IDS_PRINT_ROUTING_PARTICIPANTS;
         m_printDocument.RoutingData.HeaderItems.Add(new Header(Resource.IDS_COROUTINGCONTROL_ROUTINGMEMBERGRIDVIEW_USERCOLUMNHEADER));
         m_printDocument.RoutingData.HeaderItems.Add(new Header(Resource.IDS_COROUTINGCONTROL_ROUTINGMEMBERGRIDVIEW_ROLECOLUMNHEAD));

         RoutingMembers routingMembers = ChangeOrderMgr.Instance.GetRoutingMembersByChangeOrderId(ChangeOrder.Id);

         List<RoutingMember> members = routingMembers.Members;

         List<RoutingRoleDef> roles = routingMembers.RoleDefs;

         //Get role Dictionary
         Dictionary<long, RoutingRoleDef> roleDictionary = new Dictionary<long, RoutingRoleDef>();
         foreach (RoutingRoleDef role in roles)
         {
            // Add throws if two role definitions share a RoleId.
            roleDictionary.Add(role.RoleId, role);
         }

         foreach (RoutingMember member in members)
         {
            // Members with a null or empty role list are left out of the printout.
            if ((member.RoleIds) != null && member.RoleIds.Length >= 1)
            {
               Routing r = new Routing();
               r.User = member.UserName;

               //Format role string
               StringBuilder result = new StringBuilder();
               // Role names are joined with ", " and none after the last. Example: ids for
               // Approver and Reviewer give "Approver, Reviewer". An id missing from the role
               // dictionary throws.
               for (int j = 0; j < member.RoleIds.Length; j++)
               {
                  RoutingRoleDef role = roleDictionary[member.RoleIds[j]];
                  if (j < member.RoleIds.Length - 1)
                     result.Append(role.RoleName + ", ");
                  else
                     result.Append(role.RoleName);

               }
               r.Roles = result.ToString();
               m_printDocument.RoutingData.Routings.Add(r);
            }
         }
      }

      /// <summary>
      /// Returns printable definitions for the layout's columns in column order, skipping columns
      /// with a negative Index and any key GetPropertyDef rejects.
      /// </summary>
      private List<PropertyDefinition> GetWillPrintedProperties(PropertyProvider propertyProvider, GridState gridState)
      {
         List<PropertyDefinition> propDefList = new List<PropertyDefinition>();
         foreach (GridState.GridColumnData gridColumn in gridState.Columns)
         {
            if (gridColumn.Index >= 0)
            {
               PropertyDefinition propDef = GetPropertyDef(propertyProvider, gridState, gridColumn.PropertyKey);
               if (!(null == propDef))
               {
                  propDefList.Add(propDef);
               }
            }
         }

         return propDefList;
      }

      /// <summary>
      /// Like GetWillPrintedProperties, but each column key is first mapped to the source
      /// definition key for the given object type. The first provider that defines the key wins,
      /// and a key reached from several columns is added only once.
      /// </summary>
      private List<PropertyDefinition> GetWillPrintedPropertiesForAssociatedRecords(IList<PropertyProvider> providers, GridState gridState, Type objectType)
      {
         COAssociatedRecordObjectType associatedRecType = ExplorerApp.Application.ExplorerTypeManager[typeof(ICOAssociatedRecord)] as COAssociatedRecordObjectType;

         var propDefList = new List<PropertyDefinition>();
         var addedKeysDict = new Dictionary<string, PropertyDefinition>();

         foreach (GridState.GridColumnData gridColumn in gridState.Columns)
         {
            if (gridColumn.Index >= 0)
            {
               string propertyKey = associatedRecType.GetMappedSourcePropertyDefKey(objectType, gridColumn.PropertyKey);
               // use the original key, if no mapped source property is found
               if (String.IsNullOrEmpty(propertyKey))
               {
                  // Falls back to the column's own key when the type has no mapping for it.
                  propertyKey = gridColumn.PropertyKey;
               }

               if (!addedKeysDict.ContainsKey(propertyKey))
               {
                  // Iterate the AR providers
                  foreach (var provider in providers)
                  {
                     // Stops asking further providers once one has supplied this key.
                     if (!addedKeysDict.ContainsKey(propertyKey))
                     {
                        // Get the properties defined for the column from the current provider.
                        PropertyDefinition fileVersionopDef = GetPropertyDef(provider, gridState, propertyKey);
                        if (!(null == fileVersionopDef))
                        {
                           addedKeysDict[propertyKey] = fileVersionopDef;
                           propDefList.Add(fileVersionopDef);
                        }
                     }
                  }
               }
            }
         }

         return propDefList;
      }

      /// <summary>
      /// Returns null for a null provider, an empty or unknown key, a column set up with an
      /// explorer image list, or a thumbnail or object-list definition, so images and lists never
      /// reach the text report.
      /// </summary>
      private PropertyDefinition GetPropertyDef(PropertyProvider provider, GridState gridState, string key)
      {
         if (provider == null || String.IsNullOrEmpty(key) || (!provider.Definitions.ContainsKey(key)))
         {
            return null;
         }

         PropertyDefinition propDef = provider.Definitions[key];
         // The as cast gives null when the setup entry is not ColumnMetaData, and then only the
         // data type check applies.
         GridState.ColumnMetaData colMetaData = gridState.ColumnSetupInfo[key] as GridState.ColumnMetaData;
         // explorer or object image list type, exclude it for printout
         if (((colMetaData != null) && (colMetaData.ExplorerImageList != null))
            || ((propDef != null) && ((propDef.DataType == PropertyDefinition.EDataType.ADSK_NT_THUMBNAIL)
                 || (propDef.DataType == PropertyDefinition.EDataType.ADSK_OBJECT_LIST))))
         {
            return null;
         }
         return propDef;
      }

      #region XML Serialized Data Structures
      /// <summary>
      /// One name/value row; id, name and displayName serialize as attributes and Value as a child
      /// element.
      /// </summary>
      public class Property
      {
         [XmlAttribute("id")]
         public long Id;
         [XmlAttribute("name")]
         public string Name;
         [XmlAttribute("displayName")]
         public string DisplayName;

         public string Value; // Value needs to be string for later processing in XSLT

         public Property() {}
         public Property(long id, string name, string displayName, string value)
         {
            Id = id;
            Name = name;
            DisplayName = displayName;
            Value = value;
         }
      }
           
      /// <summary>
      /// A column heading, serialized as a single text attribute.
      /// </summary>
      public class Header
      {
         [XmlAttribute("text")]
         public string Text;

         public Header() {}
         public Header(string text)
         {
            Text = text;
         }
      }
      
      /// <summary>
      /// Label and value pair, both serialized as attributes.
      /// </summary>
      public class HeaderData
      {
         [XmlAttribute("label")]
         public string Label;
         [XmlAttribute("value")]
         public string Value;

         public HeaderData() { }
         public HeaderData(string label, string value)
         {
            Label = label;
            Value = value;
         }
      }

      /// <summary>
      /// Values are wrapped in a values element holding one string child element per line.
      /// </summary>
      public class DetailedDescription
      {
         [XmlAttribute("label")]
         public string Label;
         [XmlArray("values")]
         public string[] Values;

         public DetailedDescription(){}

         public DetailedDescription(string label, string[] values)
         {
            Label = label;
            Values = values;
         }
      }

      /// <summary>
      /// XmlSerializer omits null string fields, so a section left unchecked has no title element
      /// in the XML.
      /// </summary>
      public class SectionTitles
      {
         public string ECOProperties;
         public string AssociatedItems;
         public string AssociatedFiles;
         public string Comments;
         public string AttachedFiles;
         public string Routing;
         public string Properties;
      }

      /// <summary>
      /// One item or file row; id and displayName are attributes and each property becomes a child
      /// element.
      /// </summary>
      public class AssociatedRecord
      {
         [XmlAttribute( "id")]
         public long Id { get; set; }

         /// <summary>
         /// Display name
         /// </summary>
         [XmlAttribute("displayName")]
         public string DisplayName { get; set; }

         /// <summary>
         /// Associated properties list
         /// </summary>
         public List<Property> AssociatedProperties
         {
            get { return m_associatedProperties; }
            set { m_associatedProperties = value; }
         }

         /// <summary>
         /// Created with the object so values can be added without assigning a list first.
         /// </summary>
         private List<Property> m_associatedProperties = new List<Property>();

         public AssociatedRecord() { }

         public AssociatedRecord(long id, string displayName)
         {
            Id = id;
            DisplayName = displayName;            
         }
      }

      /// <summary>
      /// One attached-file row; its properties line up with the AttachedFileData headers.
      /// </summary>
      public class AttachedFile
      {
         [XmlAttribute("id")]
         public long Id;
         public List<Property> AttachedFileProperties = new List<Property>();

         public AttachedFile(){}
         public AttachedFile(long id)
         {
            Id = id;
         }
      }

      public class AttachedFileData
      {
         public List<Header> HeaderItems = new List<Header>();
         public List<AttachedFile> AttachedFiles = new List<AttachedFile>();
      }

      /// <summary>
      /// Body text of one message plus its column values; a null CommentText is omitted from the
      /// XML.
      /// </summary>
      public class Comment
      {
         public string CommentText;
         public List<Property> CommentProperties = new List<Property>();

         public Comment(){}
         public Comment(string text)
         {
            CommentText = text;
         }
      }

      public class CommentData
      {
         public List<Header> HeaderItems = new List<Header>();
         public List<Comment> Comments = new List<Comment>();
      }
      
      /// <summary>
      /// One routing row; user and joined role names are attributes.
      /// </summary>
      public class Routing
      {
         [XmlAttribute("user")]
         public string User;
         [XmlAttribute("roles")]
         public string Roles;

         public Routing(){}
         public Routing(string user, string roles)
         {
            User = user;
            Roles = roles;
         }
      }

      public class RoutingData
      {
         public List<Header> HeaderItems = new List<Header>();
         public List<Routing> Routings = new List<Routing>();
      }

      /// <summary>
      /// Root of the serialized report; public fields are written in declaration order, and the
      /// list fields start empty so the Get* helpers can Add directly.
      /// </summary>
      [XmlRoot("ECOReport")]
      public class ECOReport
      {
         [XmlAttribute("title")]
         public string ReportTitle;

         public HeaderData HeaderTitle = new HeaderData();

         public DetailedDescription HeaderDescription = new DetailedDescription();

         public SectionTitles SectionTitles = new SectionTitles();

         public List<Property> ECOProperties = new List<Property>();

         public List<AssociatedRecord> AssociatedItems = new List<AssociatedRecord>();

         public List<AssociatedRecord> AssociatedFiles = new List<AssociatedRecord>();

         public List<Property> Properties = new List<Property>();

         /// <summary>
         /// An empty element name keeps the member name as the element name.
         /// </summary>
         [XmlElement("")]
         public AttachedFileData AttachedFilesData = new AttachedFileData();

         [XmlElement("")]
         public CommentData CommentData = new CommentData();

         [XmlElement("")]
         public RoutingData RoutingData = new RoutingData();

         public ECOReport()
         {
         }

         /// <summary>
         /// Sets only the title and header parts; the list and section fields keep their
         /// initializers.
         /// </summary>
         public ECOReport(string reportTitle, HeaderData headerTitle, DetailedDescription headerDescription)
         {
            ReportTitle = reportTitle;
            HeaderTitle = headerTitle;
            HeaderDescription = headerDescription;
         }

         /// <summary>
         /// Serializes this report to XML in memory, loads it into an XmlDocument, and writes it
         /// back out as a string.
         /// </summary>
         public string GenerateReport()
         {
            MemoryStream generatedXml = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(ECOReport));
            serializer.Serialize(generatedXml, this);
            XmlDocument doc = new XmlDocument();
            // Rewinds the stream, since serializing left the position at the end and Load would
            // otherwise read nothing.
            generatedXml.Seek(0, System.IO.SeekOrigin.Begin);
            doc.Load(generatedXml);
            StringWriter sw = new StringWriter();
            XmlTextWriter tx = new XmlTextWriter(sw);
            doc.WriteTo(tx);
            // Flushes and closes the writer before reading the StringWriter, so all written XML is
            // in the string.
            tx.Flush();
            tx.Close();

            return sw.ToString();
         }
      }

      #endregion
   }
}
