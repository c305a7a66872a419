/*
 * Int-backed gacha reward categories; NONE is 0 and FRAGMENTS is 4.
 */
namespace zaltanix.coreserver.gachas
{
    public enum GachaType : int
    {
        NONE,         
        RESOURCES,      
        ITEMS,          
        CHARACTERS,     
        FRAGMENTS
    };
}
