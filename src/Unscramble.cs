/*
 * Searches for a string over a fixed 16-letter alphabet whose hash equals a given number, tries
 * three targets at startup and shows the results in one full-screen label. Because the hash is
 * positional, dehash settles letters one at a time from left to right instead of trying every
 * combination.
 */
using UnityEngine;

// This script runs a brute force algorithm to find the pre-image of the hash algorithm.
public class Unscramble : MonoBehaviour {
    string output = string.Empty;

    void Start()
    {
        output += testDehash(945924806726376L, 9);
        output += testDehash(914117715920704L, 9);
        output += testDehash(680131659347L, 7);
    }



    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), output);
    }

    string testDehash(long answer, int letterCount = -1)
    {
        string result;
        // Without a length, every length from 1 to 14 is tried, shortest first; if none matches,
        // dehash gets -1 and tests only the empty string.
        if (letterCount == -1 && bruteDehash(answer, out result))
        {
            return "Dehashed \"" + answer + "\" as \"" + result + "\n";
        }
        if (dehash(answer, letterCount, out result))
        {
            return "Dehashed \"" + answer + "\" as \"" + result + "\n";
        }
        return "Did not find match for: " + answer + "\n";
    }

    bool bruteDehash(long hashed, out string result, int maxCharacter = 15, bool debug = false)
    {
        for (int i = 1; i < maxCharacter; i++)
        {
            if (dehash(hashed, i, out result, debug))
                return true;
        }

        result = string.Empty;
        return false;
    }

    bool dehash(long hashed, int letterCount, out string result, bool debug = false)
    {
        string current = string.Empty;

        const string letters = "acdegilmnoprstuw";
        for (int i = 0; i < letterCount; i++)
            current += letters[0];

        // Unset positions still hold the first letter, worth 0, and every letter is worth less
        // than 37, so the letter at position i outweighs all letters after it.
        for (int i = 0; i < current.Length; i++)
        {
            long closest = long.MaxValue;
            int letter = -1;

            for (int x = 0; x < letters.Length; x++)
            {
                current = current.Remove(i, 1);
                current = current.Insert(i, string.Empty + letters[x]);
                long diff = (hashed - hash(current));
                if ((diff < 0 ? -diff : diff) < closest)
                {
                    letter = x;
                    closest = diff;
                }
            }

            current = current.Remove(i, 1);
            current = current.Insert(i, string.Empty + letters[letter]);

            if (debug)
                output += string.Empty + current + " >>> " + hash(current) + "\n";
        }

        bool matches = hash(current) == hashed;

        result = matches ? current : string.Empty;
        return matches;
    }

    long hash(string s)
    {
        // Each letter's index is appended as a base-37 digit: "ac" gives 7 × 37 + 0 = 259, then
        // 259 × 37 + 1 = 9584.
        long hash = 7;
        const string letters = "acdegilmnoprstuw";
        for (int i = 0; i < s.Length; i++)
            hash = hash * 37 + letters.IndexOf(s[i]);
        return hash;
    }

}
