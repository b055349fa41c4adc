/*
 * Attribute that takes a Type and stores nothing; its constructor ignores the argument.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
