// Stand-in for UnityEngine.Assertions: Assert methods that throw AssertionException when a check fails.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    /// <summary>
    /// The checks always run in this stub, whereas Unity marks these methods conditional on
    /// UNITY_ASSERTIONS, so builds without that symbol drop the calls.
    /// </summary>
    public static class Assert
    {
        public static bool raiseExceptions = true;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions) throw new AssertionException(message, userMessage);
            Debug.LogError(userMessage == null ? message : message + "\n" + userMessage);
        }

        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
        public static void IsNull<T>(T value, string message = null) where T : class { if (!IsNullLike(value)) Fail($"Value was not Null: {value}", message); }
        public static void IsNotNull<T>(T value, string message = null) where T : class { if (IsNullLike(value)) Fail("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!AreEqualValues(expected, actual)) Fail($"Values are not equal. Expected: {expected} == {actual}", message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (AreEqualValues(expected, actual)) Fail($"Values are equal. Expected: {expected} != {actual}", message); }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance = 1E-05f, string message = null) { if (Math.Abs(expected - actual) > tolerance) Fail($"Values are not close enough. Expected: {expected} == {actual}", message); }

        static bool IsNullLike(object o) => o is Object uo ? uo == null : o == null;
        static bool AreEqualValues<T>(T a, T b) => a is Object ua && b is Object ub ? ua == ub : EqualityComparer<T>.Default.Equals(a, b);
    }
}
