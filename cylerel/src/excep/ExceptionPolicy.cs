/*
 * Declares an empty class with only a parameterless constructor.
 */
using cylerel.log;
using System.Runtime.Remoting.Messaging;


namespace cylerel.excep
{
  public  class ExceptionPolicy
    {
      public ExceptionPolicy()
      { 
      }
    }
}
