/*
 * Maps the assembly names of one product to those of another through a list of rules, each from a
 * set of old names to a set of new names. Rules are split into one-to-one pairs and then regrouped
 * so that each old name heads a single rule. Merge composes a further mapping onto the current
 * one, ReverseRules flips the direction, and AddMissingRules makes every assembly of the new
 * product map to itself. Merge, ReverseRules and AddMissingRules all rewrite the shared rule list,
 * so the order of these calls changes the result; ResolveAssembly then looks an old name up in it.
 */
using System;
using System.Linq;

namespace Telerik.Reporting.Vs.Common
{
    using System.Collections.Generic;
    using System.Reflection;

    internal class Mapping
    {
        #region Fields

        private Product oldProduct;
        private Product newProduct;

        /// <summary>
        /// Replaced rather than edited by OptimizeRules and Merge, so a list obtained from
        /// MappingRules before those calls no longer belongs to this mapping afterwards.
        /// </summary>
        private MappingRules mappingRules = new MappingRules();

        #endregion Fields


        #region Properties

        internal Product OldProduct
        {
            get
            {
                return oldProduct;
            }
            set
            {
                oldProduct = value;
            }
        }

        internal Product NewProduct
        {
            get
            {
                return newProduct;
            }
            set
            {
                newProduct = value;
            }
        }

        internal MappingRules MappingRules
        {
            get { return mappingRules; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Expands every rule into the cross product of its old and new names, e.g. {A,B}-&gt;{C}
        /// gives A-&gt;C and B-&gt;C; a rule with no old or no new names, as from an add or remove
        /// element, yields no pair.
        /// </summary>
        static private MappingRules GetSimpleMappingRules(MappingRules sourceMappingRules)
        {
            var mappingRules = new MappingRules();
            foreach (var mappingRule in sourceMappingRules)
            {
                foreach (System.Reflection.AssemblyName oldAssemblyName in mappingRule.OldAssemblies)
                {
                    foreach (System.Reflection.AssemblyName newAssemblyName in mappingRule.NewAssemblies)
                    {
                        var newMappingRule = new MappingRule();
                        newMappingRule.OldAssemblies.Add(oldAssemblyName);
                        newMappingRule.NewAssemblies.Add(newAssemblyName);
                        mappingRules.Add(newMappingRule);
                    }
                }
            }
            return mappingRules;
        }

        /// <summary>
        /// Groups the one-to-one pairs by old name, appending each new name to the first rule whose
        /// old list already holds it; e.g. A-&gt;C, B-&gt;C, A-&gt;D becomes {A}-&gt;{C,D} and
        /// {B}-&gt;{C}.
        /// </summary>
        private void OptimizeRules()
        {
            var mappingRules = new MappingRules();

            foreach (var simpleMappingRule in GetSimpleMappingRules(this.mappingRules))
            {
                MappingRule mappingRule = null;
                foreach (var existingMappingRule in mappingRules)
                {
                    if (existingMappingRule.OldAssemblies.Contains(simpleMappingRule.OldAssemblies[0]))
                    {
                        mappingRule = existingMappingRule;
                        break;
                    }
                }

                if (mappingRule == null)
                {
                    mappingRule = new MappingRule();
                    mappingRule.OldAssemblies.AddRange(simpleMappingRule.OldAssemblies);
                    mappingRule.NewAssemblies.AddRange(simpleMappingRule.NewAssemblies);
                    mappingRules.Add(mappingRule);
                }
                else
                {
                    mappingRule.NewAssemblies.AddRange(simpleMappingRule.NewAssemblies);
                }
            }

            this.mappingRules = mappingRules;
        }

        #endregion  Private Methods

        #region Internal Methods

        /// <summary>
        /// Folds the mappings in sequence order, each one composed onto the result of those before
        /// it.
        /// </summary>
        internal void Merge(IEnumerable<Mapping> mappingSequence)
        {
            foreach (var mapping in mappingSequence)
            {
                Merge(mapping);
            }
        }

        /// <summary>
        /// Composes chains: with this mapping holding A-&gt;B and the other holding B-&gt;C and
        /// D-&gt;E, A-&gt;B becomes A-&gt;C, B-&gt;C is consumed, and the unused D-&gt;E is
        /// appended, giving A-&gt;C and D-&gt;E before regrouping.
        /// </summary>
        private void Merge(Mapping mapping)
        {
            var left = GetSimpleMappingRules(MappingRules);
            var right = GetSimpleMappingRules(mapping.MappingRules);

            var mergedRules = new MappingRules();
            foreach (var leftRule in left)
            {
                var assemblies = new Assemblies();
                foreach (var rightRule in right)
                {
                    // Matches on simple name only, so versions may differ between the two sides; a
                    // right rule is recorded once for each left rule that consumes it.
                    if (leftRule.NewAssemblies[0].Name == rightRule.OldAssemblies[0].Name)
                    {
                        assemblies.AddRange(rightRule.NewAssemblies);
                        mergedRules.Add(rightRule);
                    }
                }
                if (assemblies.Count > 0)
                {
                    // Each simple rule has exactly one new name, so removing the first entry
                    // empties the list before the composed targets are added.
                    leftRule.NewAssemblies.Remove(leftRule.NewAssemblies[0]);
                    leftRule.NewAssemblies.AddRange(assemblies);
                }
            }

            foreach (var rightRule in right)
            {
                // IndexOf compares rule references, which works because the same right-side
                // objects were stored in mergedRules.
                if (mergedRules.IndexOf(rightRule) < 0)
                {
                    left.Add(rightRule);
                }
            }

            // left holds the expanded simple rules, not the earlier rule objects, which this
            // mapping no longer references.
            this.mappingRules = left;

            this.OptimizeRules();
        }

        /// <summary>
        /// Swaps the old and new lists in place, then regroups: {A}-&gt;{C,D} becomes {C,D}-&gt;{A}
        /// and then {C}-&gt;{A} and {D}-&gt;{A}.
        /// </summary>
        internal void ReverseRules()
        {
            foreach(var rule in this.MappingRules)
            {
                // The new names are copied to an array first because the list is cleared before
                // they move to the old side.
                var newAssemblies = rule.NewAssemblies.ToArray();
                rule.NewAssemblies.Clear();
                rule.NewAssemblies.AddRange(rule.OldAssemblies);
                rule.OldAssemblies.Clear();
                rule.OldAssemblies.AddRange(newAssemblies);
            }

            this.OptimizeRules();
        }

        /// <summary>
        /// Requires NewProduct to be set; reading its Assemblies resolves them first if needed.
        /// </summary>
        internal void AddMissingRules()
        {
            // replicate simple rules for each new assembly

            var newReplicatedMapping = new Mapping();

            // Composing with these identity rules keeps the existing chains and adds X->X for
            // every new assembly that no rule targets by name.
            foreach (var newAssemblyName in this.NewProduct.Assemblies)
            {
                var mappingRule = new MappingRule();
                mappingRule.OldAssemblies.Add(newAssemblyName);
                mappingRule.NewAssemblies.Add(newAssemblyName);

                newReplicatedMapping.MappingRules.Add(mappingRule);
            }

            this.Merge(newReplicatedMapping);

            // An assembly that is the target of an existing rule has its identity rule consumed by
            // the merge: A->B survives but B->B does not. This pass adds such names back as X->X.
            var missingRules = new MappingRules();

            foreach (var assemblyName in this.NewProduct.Assemblies)
            {
                var missing = true;

                foreach (var rule in this.MappingRules)
                {
                    if (rule.OldAssemblies.Contains(assemblyName))
                    {
                        missing = false;
                        break;
                    }
                }

                if (missing)
                {
                    var mappingRule = new MappingRule();
                    mappingRule.OldAssemblies.Add(assemblyName);
                    mappingRule.NewAssemblies.Add(assemblyName);
                    missingRules.Add(mappingRule);
                }
            }

            // Added after the last OptimizeRules, so these rules are not regrouped; each name they
            // carry is absent from every other rule's old list.
            this.MappingRules.AddRange(missingRules);
        }

        /// <summary>
        /// Returns the new names of the first rule whose old list contains the name, or null when
        /// no rule lists it.
        /// </summary>
        public Assemblies ResolveAssembly(AssemblyName srcAssemblyName)
        {
            foreach (var mapRule in this.mappingRules)
            {
                if (mapRule.OldAssemblies.Contains(srcAssemblyName))
                {
                    return mapRule.NewAssemblies;
                }
            }

            return null;
        }

        #endregion
    }
}
