/*
 * Declares a string-valued configuration indexer that is read and written by name.
 */
namespace cylerel.config
{
	public interface IConfiguration
	{
		string this[string name]{get; set;}
	}
}
