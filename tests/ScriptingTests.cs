/*
 * Tests ScriptingBaseLib in four areas: calling a method named in text, loading types from
 * assembly files, checking casts, and detecting data types in strings. Assembly paths come from
 * the Location of assemblies already loaded, so the files exist wherever the tests run. The
 * constructor sets the invariant culture for each test, because inputs such as 3.5 and Max(1+1,3)
 * use points and commas.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FormulaLib;
using RegexModeling;
using ScriptingBaseLib;
using ScriptingBaseLib.Types;
using Unity;
using Xunit;

namespace Tests
{
    public class ScriptingTests
    {
        public ScriptingTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void CallsMathMethodFromText()
        {
            // Pow(2,10) is looked up by name and called, giving 1024. With a FormulaEvaluator
            // passed in, 1+1 is evaluated before Max receives it. Assert.Throws requires the exact
            // type Exception, not a derived one.
            Assert.Equal(1024.0, Convert.ToDouble(new FunctionCaller().Call("Pow(2,10)")));
            Assert.Equal(3.0, Convert.ToDouble(new FunctionCaller(new FormulaEvaluator()).Call("Max(1+1,3)")));
            Assert.Throws<Exception>(() => new FunctionCaller().Call("Foo(1)"));
        }

        [Fact]
        public async Task LoadsTypesFromAssemblyFile()
        {
            var loader = new TypeLoader();
            var types = await loader.LoadFormAssemblyAsync(typeof(RegexBuilder).Assembly.Location);
            Assert.Contains(types, t => t.FullName == "RegexModeling.RegexBuilder");
            // LoadedTypes holds as many types as this first load returned.
            Assert.Equal(types.Count(), loader.LoadedTypes.Count);
        }

        [Fact]
        public async Task LoadsTypesFromEveryFileAndSkipsNonAssemblies()
        {
            var loader = new TypeLoader();
            var types = await loader.LoadFormAssembliesAsync(typeof(RegexBuilder).Assembly.Location, typeof(FormulaEvaluator).Assembly.Location);
            Assert.Contains(types, t => t.FullName == "RegexModeling.RegexBuilder");
            Assert.Contains(types, t => t.FullName == "FormulaLib.FormulaEvaluator");

            // The temporary folder holds a copy of a real assembly and a text file named like one.
            // Loading the folder must still return the real types rather than fail on the text
            // file. The folder is deleted once the await has finished.
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.Copy(typeof(RegexBuilder).Assembly.Location, Path.Combine(dir, "RegexModeling.dll"));
            File.WriteAllText(Path.Combine(dir, "native.dll"), "not an assembly");
            types = await loader.LoadAllFromDirectoriesAsync(dir);
            Directory.Delete(dir, true);
            Assert.Contains(types, t => t.FullName == "RegexModeling.RegexBuilder");
        }

        [Fact]
        public void CastsTypesOutsideTheTable()
        {
            var checker = new TypeCastingChecker();
            Assert.True(checker.CanCastTo(typeof(string), typeof(string)));
            // decimal casts to double, DateTime does not, and string casts to itself.
            Assert.True(checker.CanCastTo(typeof(decimal), typeof(double)));
            Assert.False(checker.CanCastTo(typeof(DateTime), typeof(double)));
        }

        [Fact]
        public void DetectsAndConvertsDataTypes()
        {
            var service = InitScriptingLib.container.Resolve<IDataTypeService>();
            // Assert.Equal here compares boxed values, so the detected type must be an int for
            // "3", a double for "3.5" and a bool for "true"; a long 3 would fail. Other text stays
            // a string.
            Assert.Equal(3, service.ConvertToDetectedType("3"));
            Assert.Equal(3.5, service.ConvertToDetectedType("3.5"));
            Assert.Equal(true, service.ConvertToDetectedType("true"));
            Assert.Equal("abc", service.ConvertToDetectedType("abc"));
            Assert.Equal(sDataType.DateTime, service.DetectFromData("12:30"));
            // float maps to a data type that maps back to double, not to float.
            Assert.Equal(typeof(double), service.DetectFormsDataType(service.DetectFormType(typeof(float))));
        }
    }
}
