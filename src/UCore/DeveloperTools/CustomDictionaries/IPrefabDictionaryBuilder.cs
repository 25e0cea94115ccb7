/*
 * Contract exposing a sequence of string keys through its single getKeys method.
 */
using System.Collections.Generic;

namespace UCore.DeveloperTools.CustomDictionaries
{
    public interface IPrefabDictionaryBuilder
    {
        IEnumerable<string> getKeys();
    }
}
