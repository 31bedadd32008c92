/*
 * Carries a status code and a message; ToString serializes the object with Newtonsoft, for example
 * {"StatusCode":0,"Message":null} when nothing is set.
 */
#nullable enable
using Newtonsoft.Json;

namespace LorreRel.RWSModels
{
    public  class RWSErrorDetails
    {

        public int StatusCode { get; set; }
        public string? Message { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
