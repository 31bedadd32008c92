/*
 * Holds one RWSConfiguration instance that callers set and read.
 */
using LorreRel.RWSEntity;

namespace LorreRel
{
    public class ApplicationContext
    {
        public RWSConfiguration Configuration { get; set; }
    }
}
