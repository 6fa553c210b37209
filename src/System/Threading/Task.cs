/*
 * Wraps a delegate producing an authentication result, stored as given at construction.
 */
using System;

namespace System.Threading
{
    internal class Task
    {
        private Func<Microsoft.Identity.Client.AuthenticationResult> p;

        public Task(Func<Microsoft.Identity.Client.AuthenticationResult> p)
        {
            this.p = p;
        }
    }
}
