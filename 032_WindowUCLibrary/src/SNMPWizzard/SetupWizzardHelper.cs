/*
 * Validates wizard input in a fixed order: the template, then the authentication keys, then the
 * privacy keys, then the privilege level. It returns false with a message for the first check that
 * fails, or true with an empty message.
 */
using System;

namespace WindowUCLibrary.SNMPWizzard
{
    public class SetupWizzardHelper
    {
        public static bool IsSetupValid(SetupWizzardArgs args, out string errorMessage)
        {
            bool retVal = false;
            errorMessage = "";

            if (args.SelectedTemplate != null && args.SelectedTemplateIndex >= 0)
            {
                // Lengths are read with ?., so a null key gives a null length and the lifted >
                // test is false, which counts null as too short; a 7-character key also fails,
                // matching the 8-character minimum in the message.
                if (args.OldAuthKey?.Length > 7)
                {
                    if (args.AuthKey?.Length> 7)
                    {
                        if (args.ConfAuthKey?.Length > 7)
                        {
                            // string.Equals is ordinal and case-sensitive, so "Key12345" and
                            // "key12345" differ; AuthKey is non-null here because its length check
                            // passed.
                            if (args.AuthKey.Equals(args.ConfAuthKey))
                            {
                                if (args.OldPrivKey?.Length > 7)
                                {
                                    // A short new privacy key and a short confirm key share one
                                    // message, so the message does not say which of the two
                                    // failed.
                                    if (args.PrivKey?.Length > 7)
                                    {
                                        if (args.ConfPrivKey?.Length > 7)
                                        {
                                            if (args.PrivKey.Equals(args.ConfPrivKey))
                                            {
                                                // This check is reached only after every key check
                                                // has passed.
                                                if (args.SelectedPrivLevel != null && args.SelectedPrivLevelIndex >= 0)
                                                {
                                                    retVal = true;
                                                }
                                                else errorMessage = "Selected Privilage Level missing!";
                                            }
                                            else errorMessage = "Privacy key and Confirm Privacy key must be equal!";
                                        }
                                        else errorMessage = "Privacy key and Confirm Privacy key must be at least 8 charachters!";
                                    }
                                    else errorMessage = "Privacy key and Confirm Privacy key must be at least 8 charachters!";
                                }
                                else errorMessage = "Old Privacy key must be at least 8 charachters!";
                            }
                            else errorMessage = "Authentication key and Confirm Authentication key must be equal!";
                        }
                        else errorMessage = "Authentication key and Confirm Authentication key must be at least 8 charachters!";
                    }
                    else errorMessage = "Authentication key and Confirm Authentication key must be at least 8 charachters!";
                }
                else errorMessage = "Old Authentication key must be at least 8 charachters!";
            }
            else errorMessage = "Selected Template User missing!";

            return retVal;
        }
    }
}
