/*
 * Exception that carries only a message, which it passes unchanged to the base Exception.
 */
using System;

namespace MelvoTix.Xamarin.Base.Exceptions
{
    public class BdException : Exception
    {
        public BdException (string message) : base(message)
        {
            
        }
    }
}
