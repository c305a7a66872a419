/*
 * Maps a character class to one of six Inspector-assigned scene transforms, and returns
 * defaultTransform for any other class.
 */
using Zaltanix.Rings.RingsCharacter;
using UnityEngine;

public class CharacterPlaceHolderManager : MonoBehaviour
{

    public Transform defaultTransform;

    public Transform beholder;
    public Transform bird;
    public Transform golem;
    public Transform slime;
    public Transform tiger;
    public Transform valkyria;

    public Transform GetTransform(CLASS_TYPE _type)
    {
        switch (_type)
        {
            case CLASS_TYPE.BEHOLDER:
                return this.beholder;
            case CLASS_TYPE.BIRD:
                return this.bird;
            case CLASS_TYPE.GOLEM:
                return this.golem;
            case CLASS_TYPE.SLIME:
                return this.slime;
            case CLASS_TYPE.TIGER:
                return this.tiger;
            case CLASS_TYPE.VALKYRIA:
                return this.valkyria;
            // Any CLASS_TYPE value without a case above lands here, so defaultTransform must be
            // assigned for unlisted classes to get a transform.
            default:
                return this.defaultTransform;
        }
    }
}
