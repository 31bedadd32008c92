/*
 * Declares a marker attribute with no data that may be applied only to classes.
 */
using System;
namespace LorreRel.RWSFilters
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RWSCustomerPropertyAttribute : Attribute 
    {
        public RWSCustomerPropertyAttribute()
        {
        }
    }
}
