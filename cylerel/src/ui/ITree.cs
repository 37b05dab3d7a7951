/*
 * Tree node contract with ID, nullable parent ID, layer code, code, name and an Original object.
 */
namespace cylerel.ui
{
    public interface ITree
    {
        int ID { get; set; }
        int? PID { get; set; }
        string LayerCode { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        object Original { get;set; }
    }

}
