/*
 * Untyped key/value map contract that also inherits IHxObject's dynamic field-access members.
 */
using haxe.lang;

namespace haxe
{
    public interface IMap : IHxObject
    {
        object get(object k);

        void set(object k, object v);

        bool exists(object k);

        bool remove(object k);

        object keys();

        object iterator();

        string toString();
    }
}
