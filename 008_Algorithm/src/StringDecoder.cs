internal static class StringDecoder
{
    internal static string DecryptWithKey510(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 510);
    internal static string DecryptWithKey228(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 228);
    internal static string DecryptWithKey89(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 89);
    internal static string DecryptWithKey51(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 51);
    internal static string DecryptWithKey395(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 395);
    internal static string DecryptWithKey149(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 149);
    internal static string DecryptWithKey303(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 303);
    internal static string DecryptWithKey62(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 62);
    internal static string DecryptWithKey197(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 197);
    internal static string DecryptWithKey224(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 224);
    internal static string DecryptWithKey431(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 431);
    internal static string DecryptWithKey76(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 76);
    internal static string DecryptWithKey280(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 280);
    internal static string DecryptWithKey160(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 160);
    internal static string DecryptWithKey266(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 266);
    internal static string DecryptWithKey154(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 154);
    internal static string DecryptWithKey465(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 465);
    internal static string DecryptWithKey376(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 376);
    internal static string DecryptWithKey218(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 218);
    internal static string DecryptWithKey5(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 5);
    internal static string DecryptWithKey321(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 321);
    internal static string DecryptWithKey434(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 434);
    internal static string DecryptWithKey72(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 72);
    internal static string DecryptWithKey242(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 242);
    internal static string DecryptWithKey253(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 253);
    internal static string DecryptWithKey275(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 275);
    internal static string DecryptWithKey381(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 381);
    internal static string DecryptWithKey153(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 153);
    internal static string DecryptWithKey349(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 349);
    internal static string DecryptWithKey184(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 184);
    internal static string DecryptWithKey236(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 236);
    internal static string DecryptWithKey99(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 99);
    internal static string DecryptWithKey290(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 290);
    internal static string DecryptWithKey316(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 316);
    internal static string DecryptWithKey87(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 87);
    internal static string DecryptWithKey475(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 475);
    internal static string DecryptWithKey334(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 334);
    internal static string DecryptWithKey201(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 201);
    internal static string DecryptWithKey2(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 2);
    internal static string DecryptWithKey470(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 470);
    internal static string DecryptWithKey354(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 354);
    internal static string DecryptWithKey273(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 273);
    internal static string DecryptWithKey120(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 120);
    internal static string DecryptWithKey278(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 278);
    internal static string DecryptWithKey469(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 469);
    internal static string DecryptWithKey494(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 494);
    internal static string DecryptWithKey161(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 161);
    internal static string DecryptWithKey441(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 441);
    internal static string DecryptWithKey294(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 294);
    /// <summary>
    /// Uses key 475, the same key as DecryptWithKey475, so both return the same result for the same
    /// input.
    /// </summary>
    internal static string DecryptWithKey475Alt(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 475);
    internal static string DecryptWithKey419(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 419);
    internal static string DecryptWithKey389(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 389);
    /// <summary>
    /// Same key as DecryptWithKey334.
    /// </summary>
    internal static string DecryptWithKey334Alt(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 334);
    internal static string DecryptWithKey234(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 234);
    internal static string DecryptWithKey425(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 425);
    internal static string DecryptWithKey448(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 448);
    internal static string DecryptWithKey309(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 309);
    internal static string DecryptWithKey445(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 445);
    /// <summary>
    /// Same key as DecryptWithKey309.
    /// </summary>
    internal static string DecryptWithKey309Alt(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 309);
    internal static string DecryptWithKey378(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 378);
    internal static string DecryptWithKey112(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 112);
    /// <summary>
    /// Same key as DecryptWithKey376.
    /// </summary>
    internal static string DecryptWithKey376Alt(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 376);
    internal static string DecryptWithKey444(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 444);
    internal static string DecryptWithKey209(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 209);
    internal static string DecryptWithKey422(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 422);
    internal static string DecryptWithKey476(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 476);
    internal static string DecryptWithKey504(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 504);
    internal static string DecryptWithKey424(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 424);
    internal static string DecryptWithKey181(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 181);
    internal static string DecryptWithKey247(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 247);
    internal static string DecryptWithKey250(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 250);
    internal static string DecryptWithKey105(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 105);
    internal static string DecryptWithKey453(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 453);
    /// <summary>
    /// Same key as DecryptWithKey181.
    /// </summary>
    internal static string DecryptWithKey181Alt(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 181);
    internal static string DecryptWithKey371(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 371);
    internal static string DecryptWithKey478(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 478);
    /// <summary>
    /// Same key as DecryptWithKey504.
    /// </summary>
    internal static string DecryptWithKey504Alt(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 504);
    internal static string DecryptWithKey286(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 286);
    internal static string DecryptWithKey12(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 12);
    internal static string DecryptWithKey330(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 330);
    internal static string DecryptWithKey297(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 297);
    internal static string DecryptWithKey467(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 467);
    internal static string DecryptWithKey353(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 353);
    internal static string DecryptWithKey466(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 466);
    internal static string DecryptWithKey246(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 246);
    internal static string DecryptWithKey171(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 171);
    internal static string DecryptWithKey481(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 481);
    internal static string DecryptWithKey56(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 56);
    internal static string DecryptWithKey271(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 271);
    /// <summary>
    /// Key 447 is the one ParseLabel and ParseLabelValue use for their replacement strings.
    /// </summary>
    internal static string DecryptWithKey447(string value) => OPS.Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod(value, false, 447);
}
