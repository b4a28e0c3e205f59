/*
 * Collects upgrade wizard events in memory and writes them to, or reads them from, an XML log.
 * Each event is an <event> element under a root <log>, with optional action, type, name and path
 * attributes and the message as its text. SaveLog writes an xml-stylesheet instruction that points
 * into "_UpgradeWizard_Files", then deploys that stylesheet and its images beside the log through
 * Helper.DeployLogResources. OpenLog appends the parsed events to the current list and does not
 * replace it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;

namespace Telerik.Reporting.UpgradeWizard.Engine.Services
{
    class LoggerService : ILoggerService
    {
        /// <summary>
        /// One event record. Unknown enum values and null or empty strings are left out when the
        /// log is saved.
        /// </summary>
        private class LogItem
        {
            private ActionType actionType;
            public ActionType ActionType
            {
                get { return this.actionType; }
                set { this.actionType = value; }
            }

            private EventType eventType;
            public EventType EventType
            {
                get { return this.eventType; }
                set { this.eventType = value; }
            }

            private string itemName;
            public string ItemName
            {
                get { return this.itemName; }
                set { this.itemName = value; }
            }

            private string filePath;
            public string FilePath
            {
                get { return this.filePath; }
                set { this.filePath = value; }
            }

            private string message;
            public string Message
            {
                get { return this.message; }
                set { this.message = value; }
            }
        }

        private class LogItems : List<LogItem>
        { }

        private LogItems logItems;

        public LoggerService()
        {
            this.logItems = new LogItems();
        }

        public void OpenLog(string fileName)
        {
            using (XmlReader reader = XmlReader.Create(fileName) /* open the specified file*/)
            {
                // Both calls must succeed to reach the first <event>. A file without a <log>
                // element, or with no events, adds nothing.
                if (reader.ReadToDescendant("log") && reader.ReadToDescendant("event"))
                {
                    do
                    {
                        var logItem = new LogItem();
                        if (reader.MoveToAttribute("action"))
                        {
                            // Enum.Parse throws for a value that is not an ActionType member name.
                            // The load then stops, and the events already added stay in the list.
                            logItem.ActionType = (ActionType)Enum.Parse(typeof(ActionType), reader.Value);
                        }
                        if (reader.MoveToAttribute("type"))
                        {
                            logItem.EventType = (EventType)Enum.Parse(typeof(EventType), reader.Value);
                        }
                        if (reader.MoveToAttribute("name"))
                        {
                            logItem.ItemName = reader.Value;
                        }
                        if (reader.MoveToAttribute("path"))
                        {
                            logItem.FilePath = reader.Value;
                        }
                        // Moves back from the last attribute read to the element so its text can
                        // be read. For an event with no attributes this returns false, and Message
                        // stays null.
                        if (reader.MoveToElement())
                        {
                            logItem.Message = reader.ReadElementContentAsString();
                        }
                        this.logItems.Add(logItem);
                    }
                    while (reader.ReadToNextSibling("event"));
                }
            }
        }

        public void SaveLog(string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };

            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                if (writer != null)
                {
                    writer.WriteStartDocument();
                    // The href is relative, so the stylesheet is found in the log's own folder,
                    // which is where DeployLogResources copies it.
                    writer.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"_UpgradeWizard_Files\\UpgradeWizardLog.xslt\"");

                    writer.WriteStartElement("log");
                    foreach (var logItem in this.logItems)
                    {
                        writer.WriteStartElement("event");

                        if (logItem.ActionType != ActionType.Unknown)
                        {
                            writer.WriteAttributeString("action", logItem.ActionType.ToString());
                        }
                        if (logItem.EventType != EventType.Unknown)
                        {
                            writer.WriteAttributeString("type", logItem.EventType.ToString());
                        }
                        if (!string.IsNullOrEmpty(logItem.ItemName))
                        {
                            writer.WriteAttributeString("name", logItem.ItemName);
                        }
                        if (!string.IsNullOrEmpty(logItem.FilePath))
                        {
                            writer.WriteAttributeString("path", logItem.FilePath);
                        }
                        if (!string.IsNullOrEmpty(logItem.Message))
                        {
                            // WriteString escapes markup characters, so messages containing "<" or
                            // "&" stay well-formed.
                            writer.WriteString(logItem.Message);
                        }

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

					writer.WriteEndDocument();
                }
            }

            string baseFolder = Path.GetDirectoryName(fileName);			
			Helper.DeployLogResources(baseFolder);			
        }

        /// <summary>
        /// Only adds to memory; nothing reaches disk until SaveLog is called.
        /// </summary>
        public void LogEvent(ActionType actionType, EventType eventType, string itemName, string filePath, string message)
        {
            LogItem logItem = new LogItem();
            logItem.ActionType = actionType;
            logItem.EventType = eventType;
            logItem.ItemName = itemName;
            logItem.FilePath = filePath;
            logItem.Message = message;
            this.logItems.Add(logItem);
        }
    }
}
