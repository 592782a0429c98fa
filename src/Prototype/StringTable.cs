namespace Prototype
{
    /// <summary>
    /// Ids into the language table (GameDataDB.StrID). Temp_NoN is id N; the eSTR_ names and
    /// StrID_iPackage_CheckBoxItem have their rows in the language files too.
    /// </summary>
    public static class StringTable
    {
        public enum ID
        {
            Temp_No613 = 613,
            Temp_No616 = 616,
            Temp_No619 = 619,
            Temp_No648 = 648,
            Temp_No1206 = 1206,
            Temp_No1207 = 1207,
            Temp_No1208 = 1208,
            Temp_No1210 = 1210,
            Temp_No1211 = 1211,
            Temp_No1263 = 1263,
            Temp_No1304 = 1304,
            Temp_No1305 = 1305,
            Temp_No1306 = 1306,
            eSTR_MORE_CAN_SELECT = 540,
            eSTR_PETMERGER_COST = 5013,
            eSTR_PETTRINING_DIALOG_03 = 5113,
            eSTR_PETTRINING_DIALOG_04 = 5213,
            eSTR_PET_SELECT = 5313,
            eSTR_PICKUP_MATERIAL = 5413,
            eSTR_PVP_REMOVE_PET = 5513,
            eSTR_PVP_SELECT_PET_TITLE = 5613,
            eSTR_SELECT_PET = 5713,
            eSTR_SURE = 50,
            eSTR_TRAINING_DIALOG_01 = 5813,
            eSTR_TRAINING_DIALOG_02 = 5913,
            StrID_iPackage_CheckBoxItem = 6013,
        }
    }
}
