/*
 * Builds the product list from an XML file embedded in this assembly. Every product element
 * becomes a Product whose mapping rules come from the children of its references element. Its
 * components, with their items and validation groups, come from its components element. The
 * loaders call each other top-down, from product to component to item and group, and each child
 * element must be of a kind the loader expects.
 */
namespace Telerik.Reporting.Vs.Common
{
    using System.Xml;
    using System.Reflection;
    using System.Globalization;

    internal class ProductListBuilder
    {
        #region Public Methods

        public void Fill(ProductList products)
        {
            XmlDocument doc = new XmlDocument();
            // The resource name must match the embedded file's manifest name exactly.
            using(var stream = this.GetType().Assembly.GetManifestResourceStream(VersionsInfoResourceName))
            {
                doc.Load(stream);
            }
            
            // The // path finds product elements at any depth, in document order, and the products
            // are added in that order.
            var versionsList = doc.SelectNodes("//product");            
            if (versionsList != null)
            {
                foreach (XmlElement productElement in versionsList)
                {
                    products.Add(LoadProduct(productElement));
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// An add element yields a rule with only a new name, remove only an old name, and map one
        /// of each. Any other element name yields an empty rule that is still added to the product.
        /// A missing attribute makes the indexer return null, so reading Value throws.
        /// </summary>
        internal static MappingRule LoadMappingRule(XmlElement referenceElement)
        {
            MappingRule mappingRule = new MappingRule();
            // Element names compare without regard to case, lowered with the invariant culture so
            // the result does not depend on the machine's locale.
            switch (referenceElement.Name.ToLower(CultureInfo.InvariantCulture))
            {
                case "add":
                    {
                        var assemblyFullName = referenceElement.Attributes["name"].Value;
                        mappingRule.NewAssemblies.Add(new AssemblyName(assemblyFullName));
                        break;
                    }
                case "remove":
                    {
                        var assemblyFullName = referenceElement.Attributes["name"].Value;
                        mappingRule.OldAssemblies.Add(new AssemblyName(assemblyFullName));
                        break;
                    }

                case "map":
                    {
                        var oldAssemblyFullName = referenceElement.Attributes["old"].Value;
                        var newAssemblyFullName = referenceElement.Attributes["new"].Value;

                        mappingRule.OldAssemblies.Add(new AssemblyName(oldAssemblyFullName));
                        mappingRule.NewAssemblies.Add(new AssemblyName(newAssemblyFullName));
                        break;
                    }
            }
            return mappingRule;
        }

        /// <summary>
        /// Gives the default only when the attribute is absent; a present but empty attribute
        /// returns the empty string.
        /// </summary>
        internal static string GetAttributeValue(XmlElement element, string attribName, string defaultValue)
        {
            if (element.HasAttribute(attribName))
                return element.Attributes[attribName].Value;

            return defaultValue;
        }

        /// <summary>
        /// The version attribute is required and must parse, because the Product constructor builds
        /// a Version from it.
        /// </summary>
        internal static Product LoadProduct(XmlElement productElement)
        {
            string versionString = productElement.Attributes["version"].Value;
            string name = GetAttributeValue(productElement, "name", "");

            Product product = new Product(versionString, name);
            XmlNode referencesRoot = productElement.SelectSingleNode("references");
            if (referencesRoot != null)
            {
                // Every child of references, components and items must be an element; a comment or
                // text node fails the cast in these loops.
                foreach (XmlElement referenceElement in referencesRoot)
                {
                    MappingRule mappingRule = LoadMappingRule(referenceElement);
                    // Rules are kept in file order, which is the order in which ResolveAssemblies
                    // applies them.
                    product.Mapping.MappingRules.Add(mappingRule);
                }
            }

            XmlNode componentsElement = productElement.SelectSingleNode("components");
            if (componentsElement != null)
            {
                foreach (XmlElement componentElement in componentsElement)
                {
                    // The component receives its product before loading, so it and its items can
                    // refer back to it.
                    Component component = new Component(product);
                    LoadComponent(component, componentElement);
                    product.Components.Add(component);
                }
            }

            return product;
        }

        internal static void LoadComponent(Component component, XmlElement componentElement)
        {
            component.Id = GetAttributeValue(componentElement, "id", "");
            component.Description = GetAttributeValue(componentElement, "description", "");
            // SelectSingleNode returns only the first matching child, so a second items or
            // validation element is ignored.
            XmlNode itemsElement = componentElement.SelectSingleNode("items");
            if (itemsElement != null)
            {
                foreach (XmlElement itemElement in itemsElement)
                {
                    var item = new Item(component);
                    LoadItem(item, itemElement);
                    component.Items.Add(item);
                }
            }

            var validationElement = (XmlElement)componentElement.SelectSingleNode("validation");
            if (validationElement != null)
            {
                LoadValidationRules(validationElement, component.ValidationRules);
            }
        }

        internal static void LoadItem(Item item, XmlElement itemElement)
        {
            // The element's local name, without any prefix, becomes the verb, while attribute keys
            // keep their full qualified names.
            item.Verb = itemElement.LocalName;

            foreach (XmlAttribute attribute in itemElement.Attributes)
            {
                // Add would throw on a repeated key, but XML does not allow the same attribute
                // name twice on one element.
                item.Add(attribute.Name, attribute.Value);
            }
        }

        /// <summary>
        /// Each direct child of validation must be an all or any element; otherwise
        /// LoadValidationGroup throws.
        /// </summary>
        internal static void LoadValidationRules(XmlElement validationElement, ValidationRules validation)
        {
            foreach (XmlElement groupElement in validationElement)
            {
                var group = LoadValidationGroup(groupElement);
                validation.ItemGroups.Add(group);
            }
        }

        /// <summary>
        /// Builds the group for an all or any element and recurses into nested all or any elements.
        /// Item children become validation items and any other child is ignored; e.g.
        /// &lt;all&gt;&lt;item id="x"/&gt;&lt;any/&gt;&lt;/all&gt; gives an AllItemsGroup holding
        /// one item and one empty AnyItemGroup.
        /// </summary>
        internal static Group LoadValidationGroup(XmlElement groupElement)
        {
            Group group = null;           
            
            // The local name is lowered, so case differences are accepted and any prefix is
            // ignored.
            switch(groupElement.LocalName.ToLowerInvariant())
            {
                case "all":
                    group = new AllItemsGroup();
                    break;
                case "any":
                    group = new AnyItemGroup();
                    break;
                default:
                    throw new System.InvalidOperationException("Invalid group name.");
            }

            foreach (XmlElement element in groupElement)
            {
                switch(element.LocalName.ToLowerInvariant())
                {
                    case "all":
                    case "any":
                        var subgroup = LoadValidationGroup(element);
                        group.Groups.Add(subgroup);
                        break;
                    case "item":
                        var item = LoadValidationItem(element);
                        group.Items.Add(item);
                        break;
                }                
            }

            return group;
        }

        internal static ValidationItem LoadValidationItem(XmlElement itemElement)
        {
            // The id attribute is required; without it the indexer returns null and reading Value
            // throws.
            return new ValidationItem(){Id = itemElement.Attributes["id"].Value };
        }


        #endregion

        #region Fields

        private const string VersionsInfoResourceName = "Telerik.Reporting.Vs.Common.Resources.VersionsInfo.xml";

        #endregion
    }
}
