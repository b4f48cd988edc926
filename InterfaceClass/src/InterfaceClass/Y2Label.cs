namespace InterfaceClass
{
    public static class Y2Label
    //Object names, resource paths, XML names, toasts and a scene name of GameManager73 and 74. Their values are
    //hidden strings that this code does not hold: each is left empty, no text is made up.
    {
        public static readonly string IGrUaWspYrqH_TXsWi = "";
        public static readonly string JlciPXwZQoWL_gYlUh = "";
        public static readonly string JodJrtMpLqLO_DDFqf = "";
        public static readonly string JodbxaPlSCsp_DVqNL = "";
        public static readonly string NvqAktKLqGqT_DJqHN = "";
        public static readonly string SPKqPCQYQqNb_WBJfo = "";
        public static readonly string XBxweAJlSBTd_wXLxN = "";
        public static readonly string ZMaMYfHDybyr_pBlpL = "";
        public static readonly string aUnUFvsJpomw_GKINH = "";
        public static readonly string dmFsdWU_Stdtk = "";
        public static readonly string iWphIgAazvDl_VBrTj = "";
        public static readonly string iWphIgAazvDl_fe3 = "";
        public static readonly string iaaUFXpZCohK_sOmMi = "";
        public static readonly string iaaZTiUS_sToxE = "";
        public static readonly string lOehODxhixXK_lNQcf = "";
        public static readonly string mEroOWFezLIg_IGqtW = "";
        public static readonly string oPlOmgPzZmpn_EiLwo = "";
        public static readonly string pHRlbQ_lafyq = "";
        public static readonly string qTcTXRruIkKN_VqthN = "";
        public static readonly string qtXZbmvYAwfQ_ksCJG = "";
        public static readonly string tycrsAiSgdFD_SEdQu = "";
        public static readonly string vdzxThMcc_ZZNws = "";
        public static readonly string vsZiukMfHvxI_wvhWb = "";
    }
}
