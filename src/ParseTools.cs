/*
 * Reads named fields from a LitJson record, returning 0, 0, false or an empty string when the
 * field is missing. Values are turned into text with ToString and then parsed with TryParse, so a
 * present but unparseable value also gives the default instead of throwing. Parsing follows the
 * current culture. The JsonData2 overloads hand the work to that type's own getters.
 */
using LitJson;
using UnityEngine;

public static class ParseTools {

    public static int ParseInt(JsonData values, string FieldName) {
        const int DefVal = 0;
        if (values.ContainsKey(FieldName)) {
            int V;
            string OrgString = values[FieldName].ToString();
            // TryParse sets V to 0 on failure, so text such as abc returns 0.
            int.TryParse(OrgString, out V);
            return V;
        }
        return DefVal;
    }

    public static float ParseFloat(JsonData values, string FieldName) {
        const float DefVal = 0;
        if (values.ContainsKey(FieldName)) {
            float F;
            string OrgString = values[FieldName].ToString();
            float.TryParse(OrgString, out F);
            return F;
        }
        return DefVal;
    }

    public static bool ParseBool(JsonData values, string FieldName) {
        const bool DefVal = false;
        if (values.ContainsKey(FieldName)) {
            string OrgString = values[FieldName].ToString();

            bool Result = false;
            if (bool.TryParse(OrgString, out Result)) {
                return Result;
            } else {
                // Text that is not true or false is read as an integer: 1 or -3 give true, while 0
                // or unparseable text give false.
                int TempResult = 0;
                int.TryParse(OrgString, out TempResult);

                return TempResult == 0 ? false : true;
            }
        }
        return DefVal;
    }

    public static string ParseString(JsonData values, string FieldName) {
        const string DefVal = "";
        if (values.ContainsKey(FieldName)) {
            return values[FieldName].ToString();
        }
        return DefVal;
    }

    public static int ParseInt(JsonData2 values, string FieldName) {
        return values.GetInt(FieldName);
    }

    public static float ParseFloat(JsonData2 values, string FieldName) {
        return values.GetFloat(FieldName);
    }

    public static bool ParseBool(JsonData2 values, string FieldName) {
        return values.GetBool(FieldName);
    }

    public static string ParseString(JsonData2 values, string FieldName) {
        return values.GetString(FieldName);
    }
}
