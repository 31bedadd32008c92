/*
 * One permission action. IsChecked marks whether a given role has it.
 */
namespace LorreRel.RWSModels
{
    public class RWSActionType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
    }
}
