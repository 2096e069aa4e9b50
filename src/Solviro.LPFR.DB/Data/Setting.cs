using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// A named setting, stored in table Settings.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Gets or sets the name, the key.
        /// </summary>
        [Key, Column("key")]
        public string Name { get; set; } = "";
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [Column("value")]
        public string? Value { get; set; }
    }
}
