/*
 * Decides whether a reflected method fits a signature by checking name, parameter count and
 * parameter types, and records one message per check in Errors or Success. IsMatched is set true
 * only by the name check and cleared by a failed count or type check, so it ends true only when
 * all three pass.
 */
using ScriptingBaseLib.Types;
using System;
using System.Linq;
using System.Reflection;

namespace ScriptingBaseLib
{
    class MethodSignatureMatcher_ : IMethodSignatureMatcher
    {
        IDataTypeService dataTypedetector;
        ITypeCastingChecker typecastingChecker;
        public MethodSignatureMatcher_(IDataTypeService dataTypedetector ,
                                        ITypeCastingChecker typecastingChecker)
        {
            this.dataTypedetector = dataTypedetector;
            this.typecastingChecker = typecastingChecker;
        }
        public MatchingResult Match(MethodSignature signature, MethodInfo mi)
        {
            MatchingResult matchingResult = new MatchingResult() { IsMatched = false };
            var paraInfos = mi.GetParameters();
            var sigParameters = signature.ParameterTypes.ToList();
            var nameMatched = signature.Name == mi.Name;
            bool typesMatched = true;
            bool noOfParameterMatched = sigParameters.Count() == paraInfos.Count();
            // Types are compared only when the counts agree; otherwise typesMatched stays true,
            // but the count check already clears IsMatched.
            if (noOfParameterMatched)
            {
                for (int i = 0; i < mi.GetParameters().Count(); i++)
                {
                    var formTypeFromSignature = dataTypedetector.DetectFormsDataType(sigParameters[i]);
                    var formTypeFromMethod = paraInfos[i].ParameterType;
                    var signatureType=dataTypedetector.DetectFormType(formTypeFromSignature);
                    // Each signature type is mapped to a CLR type and back, and each of the seven
                    // handled enum values maps to itself, e.g. Int to int and back to Int, so the
                    // deciding part is CanCastTo from that CLR type to the method's parameter
                    // type. After one failure, && skips the remaining CanCastTo calls.
                    typesMatched = typesMatched&& (signatureType == sigParameters[i] && typecastingChecker.CanCastTo(formTypeFromSignature, formTypeFromMethod));
                }
            }

            if (!nameMatched)
            {
                matchingResult.IsMatched = false;
                matchingResult.Errors.Add(string.Format
                                         (" Name: {0} in Signature not Matched with  name: {1} at Method",
                                         signature.Name, mi.Name)
                                         );

            }else
            { matchingResult.IsMatched = true;
                matchingResult.Success.Add
                                      (string.Format(" Name: {0} Successfully Matched",
                                       signature.Name)
                                        ); }

            if (!noOfParameterMatched)
            {
                matchingResult.IsMatched = false;
                matchingResult.Errors.Add
                    (string.Format("No Of Paramerter in Signature Does not Matched with no of parameters in Method {2}! Signature has {0} parameters but Method has {1} parameters",
                    signature.ParameterTypes.Count(),
                    paraInfos.Count(),
                    mi.Name
                    ));
            }
            else
            {
                // Assigning IsMatched to itself leaves the name check's result in place.
                matchingResult.IsMatched = matchingResult.IsMatched;
                matchingResult.Success.Add(string.Format("Parameter count Matched Successfully!"));
            }

            if (!typesMatched)
            {
                matchingResult.IsMatched = false;
                matchingResult.Errors.Add(string.Format("Parameter data Type MisMathced for Function : {0}!",signature.Name));
            }
            else
            {
                matchingResult.IsMatched = matchingResult.IsMatched;
                matchingResult.Success.Add(string.Format("Parameter datatype Matched Successfully!"));
            }
            return matchingResult;
        }
    }
}
