/*
 * Contract that takes a call as a string and returns an object.
 */
namespace ScriptingBaseLib
{
    public interface IFunctionCaller
    {
       object Call ( string strCall) ;
    }
}
