/*
 * Entity Framework maps this to the RWSExceptionLog table, with ID as the primary key and one row
 * per logged error.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LorreRel.RWSEntity
{
    [Table("RWSExceptionLog")]
    public class RWSExceptionLog
    {
        [Key]
        public int ID { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorMethod { get; set; }
        public string ErrorPage { get; set; }
        public DateTime DateErrorRaised { get; set; }
    }
}
