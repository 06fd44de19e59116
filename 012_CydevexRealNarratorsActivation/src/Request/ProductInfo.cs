/*
 * Describes the product being activated. KeyPair hashes Name and the first three parts of Version
 * into its seed, so Version must parse as a System.Version with at least three components.
 */
using System;

namespace Cydevex.RealNarrators.Activation.Request
{
    public class ProductInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public DateTime ExeCreate { get; set; }
        public DateTime ExeLastWrite { get; set; }

        public override string ToString()
        {
            return $"{nameof(Id)}: {Id}, {nameof(Name)}: {Name}, {nameof(Version)}: {Version}, {nameof(ExeCreate)}: {ExeCreate}, {nameof(ExeLastWrite)}: {ExeLastWrite}";
        }
    }
}
