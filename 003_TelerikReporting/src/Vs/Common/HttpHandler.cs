/*
 * Models one add or remove element under system.web/httpHandlers. Equality and hashing use Action
 * and Type only, which makes those two fields the key ConfigFile merges on. The list type's copy
 * constructor clones each entry so that the merge can consume a copy.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class HttpHandler : IEquatable<HttpHandler>
    {
        #region fields
        private string action;
        private string type;
        private string path;
        private string verb;
        private string validate;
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

        public string Validate
        {
            get
            {
                return this.validate;
            }
            set
            {
                this.validate = value;
            }
        }
        #endregion

        #region constructors
        public HttpHandler()
        {
        }
        /// <summary>
        /// Copies all five fields, so an appended handler is written with its path, verb and
        /// validate values.
        /// </summary>
        public HttpHandler(HttpHandler httpHandler)
        {
            this.action = httpHandler.action;
            this.type = httpHandler.type;
            this.path = httpHandler.path;
            this.verb = httpHandler.verb;
            this.validate = httpHandler.validate;
        }

        #endregion

        #region methods
        public bool Equals(HttpHandler httpHandler)
        {
            if (ReferenceEquals(this, httpHandler))
            {
                return true;
            }

            if (httpHandler == null)
            {
                return false;
            }

            // Path, verb and validate are ignored. Two handlers with the same type and action but
            // different paths are equal, and List.Remove treats them as one.
            return ((this.type == httpHandler.type) &&
                    (this.action == httpHandler.action));
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as HttpHandler);
        }

        /// <summary>
        /// XOR of the non-empty key fields' hashes. Null and empty fields contribute 0, so add with
        /// no type and add with an empty type hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (!string.IsNullOrEmpty(this.action))
            {
                hashCode ^= this.action.GetHashCode();
            }

            if (!string.IsNullOrEmpty(this.type))
            {
                hashCode ^= this.type.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Returns the type, or an empty string when it is null or empty, so the result is never
        /// null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.type))
            {
                return this.type;
            }

            return string.Empty;
        }
        #endregion
    }

    internal class HttpHandlers : List<HttpHandler>
    {
        public HttpHandlers()
        {
        }

        /// <summary>
        /// Builds a list of independent clones, each made by the HttpHandler copy constructor.
        /// </summary>
        public HttpHandlers(IEnumerable<HttpHandler> httpHandlers)
        {
            foreach (HttpHandler httpHandler in httpHandlers)
            {
                this.Add(new HttpHandler(httpHandler));
            }
        }
    }
}
