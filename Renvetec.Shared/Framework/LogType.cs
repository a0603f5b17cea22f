/*
 * Log entry kinds; LogFormater prints the name in brackets.
 */
namespace Renvetec.Framework
{
    public enum LogType
    {
        Default
    }
}
