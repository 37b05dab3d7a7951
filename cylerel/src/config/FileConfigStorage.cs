/*
 * Abstract file-based ConfigStorage that only forwards its config type to the base.
 */
namespace cylerel.config
{
    public abstract class FileConfigStorage : ConfigStorage
    {
        public FileConfigStorage(string strConfigType) : base(strConfigType) { }
    }
}
