using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using SQLite;

namespace BririDex.Shared.Core.Database
{
    /// <summary>
    /// A base class for providing data to table layer methods.
    /// </summary>
    public class BaseTable
    {
        #region Constructor

        /// <summary>
        /// Constructor called to create an instance of the CLASS.
        /// </summary>
		public BaseTable()
        {
			// Do nothing
        }

        #endregion
        #region (Protected) Serialization / Deserialization Helpers

        /// <summary>
        /// Helper method called to deserialize a specified JSON representation of an object into a specified type.
        /// <para />
        /// NOTE: Derived row classes SHOULD use this method when deserializing provided or referenced data.
        /// </summary>
        /// <typeparam name="T">The type of the expression subject.</typeparam>
        /// <typeparam name="U">The type into which to serialize the specified object.</typeparam>
        /// <param name="oPropertyExpression">An expression describing the property to read from the current object and to deserialize into the specified type.</param>
        /// <returns>An object of [U] whose value was fetched from the specified property of the current object and deserialized from the specified type.</returns>
		protected U DeserializeField<T, U>(Expression<Func<T, string>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:DeserializeField]");
            // The casts need the lambda body to be a plain property access such as x => x.Prop. A
            // field, method call or conversion in the body throws InvalidCastException here. The
            // value is read from this instance, so T only names the property.
            string sJson = (string) ((PropertyInfo) ((MemberExpression) ((LambdaExpression) oPropertyExpression).Body).Member).GetValue(this, null);
            // Deserialize returns default(U) instead of throwing, so a null or malformed column
            // value gives null for reference types and zero or false for value types.
            return (Deserialize<U>(sJson));
        }


        /// <summary>
        /// Helper method called to deserialize a specified JSON representation of an object into a specified type.
        /// <para />
        /// NOTE: Derived row classes SHOULD use this method when deserializing provided or referenced data.
        /// </summary>
        /// <typeparam name="T">The type into which to deserialize the specified JSON.</typeparam>
        /// <param name="s">A JSON string.</param>
        /// <returns>An object of [T] deserialized from the specified JSON.</returns>
        protected T Deserialize<T>(string s)
        {
            // This default is what comes back when deserialization throws. A null input string
            // also ends here, because JsonConvert rejects a null value with an exception.
            T oResult = default(T);

            try
            {
                // Deserialize the specified value from JSON
                oResult = JsonConvert.DeserializeObject<T>(s);
            }
            catch (Exception e)
            {
                // The exception is only traced and never rethrown, so callers cannot tell bad JSON
                // from a stored JSON null.
                Logger.Trace("[BaseTable:Deserialize] EXCEPTION E=" + e);
            }

            return (oResult);
        }


        /// <summary>
        /// Helper method called to serialize a specified object to JSON and to store a JSON representation of that object to a specified property of the current table object.
        /// <para />
        /// NOTE: Derived row classes SHOULD use this method when serializing provided data.
        /// </summary>
        /// <typeparam name="T">The type of the expression subject.</typeparam>
        /// <param name="oObject">An object to serialize to JSON and to store as a string to the current object.</param>
        /// <param name="oPropertyExpression">An expression describing the property to which to serialize and assign the specified object.</param>
		protected void SerializeField<T>(object oObject, Expression<Func<T, string>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:SerializeField]");
            // Serialize returns null on failure. The property is then overwritten with null,
            // losing any JSON it held before.
            string sJson = Serialize(oObject);
            ((PropertyInfo) ((MemberExpression) ((LambdaExpression) oPropertyExpression).Body).Member).SetValue(this, sJson, null);
        }


        /// <summary>
        /// Helper method called to serialize a specified object into a JSON representation.
        /// <para />
        /// NOTE: Derived row classes SHOULD use this method when serializing provided data.
        /// </summary>
        /// <param name="o">An object to serialize to JSON.</param>
        /// <returns>A JSON string containing a serialized representation of the specified object.</returns>
        protected string Serialize(object o)
        {
            // Stays null only when serialization throws. A null object serializes to the
            // four-character text "null", not to a null column.
            string sResult = null;

            try
            {
                // Serialize the specified object to JSON and return that as our result
                sResult = JsonConvert.SerializeObject(o);
            }
            catch (Exception e)
            {
                Logger.Trace("[BaseTable:Serialize] EXCEPTION E=" + e);
            }

            return (sResult);
        }
        #endregion

        #region (Public) Methods
        /// <summary>
        /// Helper method called to produce a string representation of the current object.
        /// </summary>
        /// <returns>A string containing a pretty-printed representation of the current object's properties.</returns>
		public override string ToString()
        {
            // Derived row classes inherit this, so rows print through
            // StringUtilities.GetProperties without their own override.
            return (StringUtilities.GetProperties(this));
        }

        #endregion
    }
}
