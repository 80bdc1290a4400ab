// Stand-in for FunctionCompiler and its delegates RendererFunction and CompiledFunction, the
// formula compiler of the outside 3-D surface drawing code that Surface3DRenderer comes from. It
// compiles the formula with the framework's C# code provider (under Mono that runs mcs).
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace Plot3D
{
    public delegate double RendererFunction(double x, double y);

    public delegate double CompiledFunction(double[] args);

    public static class FunctionCompiler
    {
        static readonly string[] Names = { "x", "y" };

        /// <summary>
        /// The formula is C# expressions separated by ';'; the last one is returned. The (at most
        /// two) arguments are named x and y, e.g. "double r = x * x + y * y; Math.Sqrt(r)".
        /// Throws ArgumentException with the compiler's first error when the formula does not
        /// compile.
        /// </summary>
        public static CompiledFunction Compile(int paramCount, string formula)
        {
            string[] parts = formula.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder code = new StringBuilder();
            code.AppendLine("using System;");
            code.AppendLine("public static class Formula {");
            code.AppendLine("public static double Evaluate(double[] args) {");
            for (int i = 0; i < paramCount; i++)
            {
                code.AppendLine("double " + Names[i] + " = args[" + i + "];");
            }
            for (int i = 0; i < parts.Length - 1; i++)
            {
                code.AppendLine(parts[i] + ";");
            }
            code.AppendLine("return (double)(" + parts[parts.Length - 1] + ");");
            code.AppendLine("} }");

            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.ReferencedAssemblies.Add("System.dll");
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, code.ToString());
                foreach (CompilerError error in results.Errors)
                {
                    if (!error.IsWarning)
                    {
                        throw new ArgumentException(error.ErrorText);
                    }
                }
                MethodInfo method = results.CompiledAssembly.GetType("Formula").GetMethod("Evaluate");
                return (CompiledFunction)Delegate.CreateDelegate(typeof(CompiledFunction), method);
            }
        }
    }
}
