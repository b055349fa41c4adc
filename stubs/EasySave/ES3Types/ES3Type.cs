// Stand-in for Easy Save 3's ES3Types namespace (the game imports it): ES3Type, the base of the per-type
// serializers. The stand-in serializes through JSON rules (ES3Internal.ES3Json), so it holds only the type it is for.
using System;

namespace ES3Types
{
    public abstract class ES3Type
    {
        public Type type;

        protected ES3Type(Type type) { this.type = type; }
    }
}
