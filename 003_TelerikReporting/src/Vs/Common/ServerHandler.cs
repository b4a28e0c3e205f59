/*
 * Models one add or remove element under system.webServer/handlers. Equality and hashing use
 * Action, Name and Type, the key ConfigFile merges on, while path, verb and preCondition travel
 * only as data. The list type's copy constructor clones each entry.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class ServerHandler : IEquatable<ServerHandler>
    {
        #region fields
        private string action;
        private string name;
        private string type;
        private string path;
        private string verb;
        private string preCondition;
        #endregion

        #region properties
        public string Action
        {
            get
            {
                return this.action;
            }

            set
            {
                this.action = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        public string Path
        {
            get
            {
                return this.path;
            }

            set
            {
                this.path = value;
            }
        }

        public string Verb
        {
            get
            {
                return this.verb;
            }

            set
            {
                this.verb = value;
            }
        }

        public string PreCondition
        {
            get
            {
                return this.preCondition;
            }
            set
            {
                this.preCondition = value;
            }
        }
        #endregion

        #region constructors
        public ServerHandler()
        {
        }

        /// <summary>
        /// Copies all six fields, so an appended handler keeps every attribute that was set on it.
        /// </summary>
        public ServerHandler(ServerHandler serverHandler)
        {
            this.action = serverHandler.action;
            this.name = serverHandler.name;
            this.type = serverHandler.type;
            this.path = serverHandler.path;
            this.verb = serverHandler.verb;
            this.preCondition = serverHandler.preCondition;
        }
        #endregion

        #region methods
        public bool Equals(ServerHandler serverHandler)
        {
            if (ReferenceEquals(this, serverHandler))
            {
                return true;
            }

            if (serverHandler == null)
            {
                return false;
            }

            // Example: add name h type T path a equals add name h type T path b, while remove name
            // h type T differs from both because the action differs.
            return ((this.name == serverHandler.name) && 
                    (this.type == serverHandler.type) &&
                    (this.action == serverHandler.action));
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as ServerHandler);
        }

        /// <summary>
        /// XOR of the hashes of the non-empty key fields. A null or empty field contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (!string.IsNullOrEmpty(this.action))
            {
                hashCode ^= this.action.GetHashCode();
            }

            if (!string.IsNullOrEmpty(this.name))
            {
                hashCode ^= this.name.GetHashCode();
            }

            if (!string.IsNullOrEmpty(this.type))
            {
                hashCode ^= this.type.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Prefers Name, falls back to Type, and returns an empty string when both are empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.name))
            {
                return this.name;
            }

            if (!string.IsNullOrEmpty(this.type))
            {
                return this.type;
            }

            return string.Empty;
        }
        #endregion
    }

    internal class ServerHandlers : List<ServerHandler>
    {
        public ServerHandlers()
        {
        }

        /// <summary>
        /// Each handler is cloned, so the merge in ConfigFile can remove entries from the new list
        /// without touching the source.
        /// </summary>
        public ServerHandlers(IEnumerable<ServerHandler> serverHandlers)
        {
            foreach (ServerHandler serverHandler in serverHandlers)
            {
                this.Add(new ServerHandler(serverHandler));
            }
        }
    }
}
