/*
 * A base model that stamps both dates with local time on construction; after that, only
 * ModifiedDate can be set from outside.
 */
#nullable enable
using System;

namespace LorreRel.RWSModels
{
    public class RWSBase
    {
        public RWSBase()
        {
            CreatedDate = DateTime.Now;
            ModifiedDate = DateTime.Now;
        }

        public DateTime CreatedDate { get; private set; }

        public DateTime ModifiedDate { get; set; }
    } 
}
