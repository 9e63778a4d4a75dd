using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class RisingTextureImporter
{
    public static string BASEDIR = Directory.GetCurrentDirectory() + "\\Personal";
    private static string TmpDir = BASEDIR + "\\tmp";
    private static string CropDir = BASEDIR + "\\CropSprites";
    public static string SPRDIR = BASEDIR + "\\Spritesheets";
    public static string TMP_SPRDIR = BASEDIR + "\\TMP_Spritesheets";
    private static string SpriteSetDir = BASEDIR + "\\SpriteSets";
    public static string ToolDir = BASEDIR + "\\Tools";
    private static string SSPACK = ToolDir + "\\SpriteSheetPacker\\sspack.exe";
    private static string IMAGE_MAGIK = ToolDir + "\\ImageMagik\\convert.exe";

    public static string ResourceDir = Directory.GetCurrentDirectory() + "/GeneratedSpriteSheets/Resources/SpriteSets";
    public static string GraphicsDir = Directory.GetCurrentDirectory() + "/GeneratedSpriteSheets/Graphics/SpriteSets";

    public enum RisingTextureType {PC, iOS_HiDef, iOS_LowDef, Count, All, PC_HiDef = PC};

    private static void ReorganizeSpritesheet()
    {
    }

    // COPY OR MOVE DIRECTORY AND ALL ITS SUBFOLDERS
    private static void copyOrMoveDirectory(bool copy, string Src, string Dst, string Pattern)
    {        
        String[] Files;
        bool found;
        if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
            Dst += Path.DirectorySeparatorChar;

        if (!Directory.Exists(Dst)) 
            Directory.CreateDirectory(Dst);

        Files = Directory.GetFileSystemEntries(Src);

        foreach (string Element in Files)
        {
            // Sub directories
            if (Directory.Exists(Element))
            {
                found = false;
                if (Pattern == "*")
                {
                    found = true;
                }
                else
                {
                    Regex r = new Regex(Pattern);
                    Match m = r.Match(Element);
                    found = m.Success;
                }


                if (!Element.ToLower().EndsWith(".svn") && found)
                {
                    copyOrMoveDirectory(copy, Element, Dst + Path.GetFileName(Element), Pattern);
                }
            }
            // Files in directory
            else
            {
                string file = Path.GetFileName(Element);
                if (file.ToLower() != "note.txt")
                {
                    int value = int.Parse(file.Split('.')[0]);

                    if (copy)
                    {
                        File.Copy(Element, Dst + Path.GetFileName(Element));
                    }
                    else
                    {
                        File.Move(Element, Dst + Path.GetFileName(Element));
                    }
                }
            }
        }
    }


    private static float TotalProgres = 0;
    private static float TotalStepPerImport = 5;
    private static float ProgressStep = 1 / TotalStepPerImport;


    private static RisingTextureType CurrentTextureType = RisingTextureType.All;

    public static void ImportTexture(RisingTextureType textureType)
    {
    }

    private static void SaveTextureType()
    {
    }

    private static void ProcessImport()
    {
    }

    private static void CleanupDirs()
    {
        if (Directory.Exists(CropDir))
        {
            Directory.Delete(CropDir, true);
        }
        if (Directory.Exists(TmpDir))
        {
            Directory.Delete(TmpDir, true);
        }
        if (Directory.Exists(SpriteSetDir))
        {
            Directory.Delete(SpriteSetDir, true);
        }
        if (Directory.Exists(TMP_SPRDIR))
        {
            Directory.Delete(TMP_SPRDIR, true);
        }
    }

    private static void UpdateSVN()
    {
        RCS.Update(SPRDIR);
        RCS.Update(ToolDir);
        RCS.Update(ResourceDir);
        RCS.Update(GraphicsDir);
    }

    private static void CropSprites()
    {
        DirectoryInfo tmpdir = new DirectoryInfo(TMP_SPRDIR);
        
        FileInfo[] sprites = tmpdir.GetFiles("*.png", SearchOption.AllDirectories);
        int count = 0;
        int percent = 50;
        string gfx = "iOS_HiDef";
        if (CurrentTextureType == RisingTextureType.PC)
        {
            percent = 100;
            gfx = "PC";
        }
        else if (CurrentTextureType == RisingTextureType.iOS_LowDef)
        { 
            percent = 25;
            gfx = "iOS_LowDef";
        }
        foreach (FileInfo sprite in sprites)
        {
            string name = sprite.FullName.Substring(TMP_SPRDIR.Length + 1);
            count++;
            Debug.Log(count.ToString() + "/" + sprites.Length.ToString() + " " + name.Substring(0, name.Length - 4));

            Directory.CreateDirectory(CropDir + "\\" + gfx + "\\" + Path.GetDirectoryName(name));

            int
                trimoffsetx = 0,
                trimoffsety = 0,
                alignoffsetx = 0,
                alignoffsety = 0;

            // trim one time to retrieve the offsets
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;

            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.FileName = IMAGE_MAGIK;
            process.StartInfo.Arguments = "\"" + TMP_SPRDIR + "\\" + name + "\" -adaptive-resize " + percent + "% -trim info:-";
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            process.Start();

            process.WaitForExit();
           
                string trimInfo = process.StandardOutput.ReadToEnd();

                // parse the output
                //  n: filename
                //  x
                //  y
                //  w: trimmed width
                //  h: trimmed height
                //  +
                //  x: offset from left
                //  y: offset from top
                string geometry = trimInfo.Split(' ')[3];
                if (geometry.Contains("-"))
                {
                    geometry = "0x0+0+0";
                    trimoffsetx = 0;
                    trimoffsety = 0;
                }
                string[] geometryParts = geometry.Split('+');
                alignoffsetx = int.Parse(geometryParts[0].Split('x')[0]);
                alignoffsety = int.Parse(geometryParts[0].Split('x')[1]);
            
            // trim a second time
            process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;

            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.FileName = IMAGE_MAGIK;
            process.StartInfo.Arguments = "\"" + TMP_SPRDIR + "\\" + name + "\" -adaptive-resize " + percent + "% -trim -define png:color-type=6 \"" +
            CropDir + "\\" + gfx + "\\" + name.Substring(0, name.Length - 4) + "_" + Path.GetDirectoryName(name).Replace('\\', '_') + ".png\"";
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            process.Start();
            process.WaitForExit();

            int moffsetx = int.Parse(geometryParts[1]);
            int moffsety = int.Parse(geometryParts[2]);
            trimoffsetx -= moffsetx;
            trimoffsety -= moffsety;

            TextWriter infoWriter = new StreamWriter(CropDir + "\\" + gfx + "\\" + name.Substring(0, name.Length - 4) + "_" +
                Path.GetDirectoryName(name).Replace('\\', '_') + ".txt", false);

            TextReader infoReader = new StreamReader(TMP_SPRDIR + "\\" + name.Substring(0, name.Length - 4) + ".txt");

            infoWriter.WriteLine("      OFFSETX = " + trimoffsetx);
            infoWriter.WriteLine("      OFFSETY = " + trimoffsety);

            infoWriter.WriteLine("      LOGICALW = " + alignoffsetx);
            infoWriter.WriteLine("      LOGICALH = " + alignoffsety);
            
            while (infoReader.Peek() >= 0)
            {
                infoWriter.WriteLine(infoReader.ReadLine());
            }

            infoWriter.Close();
                
        }
    }

    private static void BuildSpriteSheet()
    {
        int width = 1024;
        int height = 2048;
        string gfx = "iOS_HiDef";

        if (CurrentTextureType == RisingTextureType.PC)
        {
            width = 2048;
            height = 2048;
            gfx = "PC";
        }
        else if (CurrentTextureType == RisingTextureType.iOS_LowDef)
        {
            width = 512;
            height = 1024;
            gfx = "iOS_LowDef";
        }
        // Pack sprites
        DirectoryInfo cropDir = new DirectoryInfo(CropDir + "\\"+gfx);
        DirectoryInfo[] allDirs = cropDir.GetDirectories();

        Directory.CreateDirectory(SpriteSetDir);
        Directory.CreateDirectory(SpriteSetDir + "\\"+gfx);
        foreach (DirectoryInfo d in allDirs)
        {
            Debug.Log(CropDir + "\\" + gfx + "\\" + d.Name);
            {
                FileInfo[] allFiles = d.GetFiles("*.png", SearchOption.AllDirectories);

                Directory.CreateDirectory(TmpDir);
                TextWriter writer = new StreamWriter(TmpDir + "/img_list.txt", false);
                foreach (FileInfo file in allFiles)
                {
                    writer.WriteLine(file.FullName);
                }

                writer.Close();

                // Create map!
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.UseShellExecute = false;

                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.FileName = SSPACK;
                process.StartInfo.Arguments =
                    "/image:\"" + SpriteSetDir + "/" + gfx + "/" + d.Name + ".png\" /map:\"" + TmpDir + "/map.txt\" /mw:" + width +
                        " /mh:" + height +
                        " /pad:2 /pow2 /il:\"" + TmpDir + "/img_list.txt\"";

                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                process.Start();

                process.WaitForExit();




                string toolOutput = process.StandardOutput.ReadToEnd();


                if (toolOutput.Trim() != String.Empty)
                {
                    Debug.Log("Error packing the texture : " + toolOutput);
                    continue;
                }
                File.Delete(TmpDir + "/img_list.txt");

                // Get the dimensions
                process = new System.Diagnostics.Process();
                process.StartInfo.UseShellExecute = false;

                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.FileName = IMAGE_MAGIK;
                process.StartInfo.Arguments = "\"" + SpriteSetDir + "/" + gfx + "/" + d.Name + ".png\" info:-";
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                process.Start();

                process.WaitForExit();
                
                    toolOutput = process.StandardOutput.ReadToEnd();

                    // parse the output
                    //  n: filename
                    //  x
                    //  y
                    //  w: trimmed width
                    //  h: trimmed height
                    //  +
                    //  x: offset from left
                    //  y: offset from top
                    string geometry = toolOutput.Split(' ')[3];
                    string[] geometryParts = geometry.Split('+');
                    int packedWidth = int.Parse(geometryParts[0].Split('x')[0]);
                    int packedHeight = int.Parse(geometryParts[0].Split('x')[1]);


                    // ajouter les infos dans les mp txt des images

                    int texSize = 0;

                    TextReader mapReader = File.OpenText(TmpDir + "/map.txt");
                    string line;
                    while ((line = mapReader.ReadLine()) != null)
                    {
                        string name = line.Split(' ')[0];

                        string otherParams = line.Split('=')[1];

                        int xpos = int.Parse(otherParams.Split(' ')[1]);
                        int ypos = int.Parse(otherParams.Split(' ')[2]);
                        int wi = int.Parse(otherParams.Split(' ')[3]);
                        int he = int.Parse(otherParams.Split(' ')[4]);
                        /*	<name> = <count> <x> <y> <width> <height>

                        <name>	name of the image
                        <count>	total number of images (useful with different sprite groups)
                        <x>		x-coordinate of the image
                        <y>		y-coordinate of the image
                        <width>	width of the image
                        <height>	height of the image
                    */

                        ypos += he;

                        FileInfo[] infos = cropDir.GetFiles(name + ".png", SearchOption.AllDirectories);

                        writer = new StreamWriter(infos[0].FullName.Split('.')[0] + ".txt", true);

                        writer.WriteLine("      X = " + xpos);
                        writer.WriteLine("      Y = " + ypos);
                        writer.WriteLine("      W = " + wi);
                        writer.WriteLine("      H = " + he);

                        writer.Close();

                        texSize += wi * he;
                    }

                    mapReader.Close();

                    // Log used space
                    Debug.Log("Used space (" + width + "x" + height + " : " + ((texSize * 100) / (width * height)).ToString() + " %");
                    Debug.Log("Used space (" + packedWidth + "x" + packedHeight + " : " + ((texSize * 100) / (packedWidth * packedHeight)).ToString() + " %");
            }

        }
    }

    private static void GenerateConfig()
    {
        string gfx = "iOS_HiDef";
        float scale = 1f;

        if (CurrentTextureType == RisingTextureType.PC)
        {
            gfx = "PC";
            scale = 0.5f;
        }
        else if (CurrentTextureType == RisingTextureType.iOS_LowDef)
        {
            gfx = "iOS_LowDef";
            scale = 2f;
        }

        DirectoryInfo cropDir = new DirectoryInfo(CropDir + "\\" + gfx);
        DirectoryInfo[] allDirs = cropDir.GetDirectories();


        foreach (DirectoryInfo d in allDirs)
        {

            // Generation de la configuration
            StringBuilder instanciation = new StringBuilder();
            StringBuilder endstring = new StringBuilder();
            StringBuilder csharp = new StringBuilder();


            csharp.AppendLine("//**********************************************");
            csharp.AppendLine("// AUTO-GENERATED FILE - DO NOT EDIT MANUALLY");
            csharp.AppendLine("//**********************************************");
            csharp.AppendLine(string.Empty);
            csharp.AppendLine("public partial class SpriteSheet");
            csharp.AppendLine("{");

            if(File.Exists(SpriteSetDir + "/" + gfx + "/" + d.Name + ".png"))
            {
                FileInfo[] allFiles = d.GetFiles("*.txt", SearchOption.AllDirectories);
                List<Node> config = new List<Node>();
                instanciation.Append(GenerateInstanciationFunction(d.Name));

                csharp.AppendLine("    public enum " + d.Name);
                csharp.AppendLine("    {");

                string sprite = string.Empty;
                string animation = string.Empty;

                // save scale value
                config.Add(new BeginSectionNode("SETTINGS"));
                config.Add(new FloatNode("SCALE", scale));
                config.Add(new EndSectionNode("SETTINGS"));

                foreach (FileInfo info in allFiles)
                {
                    string[] fileName = info.FullName.Substring(CropDir.Length + 1).Split('\\');



                    if (fileName[2] != sprite)
                    {
                        if (sprite != string.Empty)
                        {
                            config.Add(new EndSectionNode("ANIMATION"));
                            config.Add(new EndSectionNode("SPRITE"));
                            animation = string.Empty;
                        }

                        sprite = fileName[2];


                        if (endstring.Length != 0)
                        {
                            csharp.AppendLine("        // Anim => " + endstring.ToString());
                            endstring = new StringBuilder();
                        }

                        csharp.AppendLine("        " + sprite + ", ");
                        config.Add(new BeginSectionNode("SPRITE"));
                        config.Add(new StringNode("NAME", fileName[2]));
                    }

                    if (fileName[3] != animation)
                    {
                        if (animation != string.Empty)
                        {
                            config.Add(new EndSectionNode("ANIMATION"));
                        }

                        animation = fileName[3];

                        endstring.Append(animation + ", ");
                        config.Add(new BeginSectionNode("ANIMATION"));
                        config.Add(new StringNode("NAME", fileName[3]));
                    }

                    config.Add(new BeginSectionNode("SPRITEOID"));
                    config.Add(new StringNode("INDEX", fileName[4].Split('_')[0]));
                    config.AddRange(ConfigManager.getConfig(File.ReadAllText(info.FullName)));
                    config.Add(new EndSectionNode("SPRITEOID"));
                }

                if (endstring.Length != 0)
                {
                    csharp.AppendLine("        // Anim => " + endstring.ToString());
                    endstring = new StringBuilder();
                }

                csharp.AppendLine("    }");
                csharp.AppendLine(string.Empty);

                config.Add(new EndSectionNode("ANIMATION"));
                config.Add(new EndSectionNode("SPRITE"));



                bool addToSVN = false;

                if (!File.Exists(ResourceDir + "/" + gfx + "/SpriteSheets/" + d.Name + ".txt"))
                    addToSVN = true;


                if (!Directory.Exists(ResourceDir + "/" + gfx + "/SpriteSheets"))
                {
                    Directory.CreateDirectory(ResourceDir + "/" + gfx + "/SpriteSheets");
                }

                ConfigManager.saveConfig(config, ResourceDir + "/" + gfx + "/SpriteSheets/" + d.Name + ".txt");

                if (addToSVN)
                    AddFileToSVN(ResourceDir + "/" + gfx + "/SpriteSheets/" + d.Name + ".txt");
                
            }
            else
            {
                Debug.Log("Spritesheet '" + SpriteSetDir + "/" + gfx + "/" + d.Name + ".png' was not created.");
            }

            csharp.AppendLine("}");
            csharp.AppendLine(string.Empty);

            csharp.AppendLine("public partial class SpriteSet");
            csharp.AppendLine("{");
            csharp.Append(instanciation.ToString());
            csharp.AppendLine("}");

            bool CSFileAlreadyExists = File.Exists(ResourceDir + "/SpriteSheetEnum_" + d.Name + ".cs");
            StreamWriter outputdata = new StreamWriter(ResourceDir + "/SpriteSheetEnum_" + d.Name + ".cs");
            outputdata.Write(csharp.ToString());
            outputdata.Close();

            if (!CSFileAlreadyExists)
                AddFileToSVN(ResourceDir + "/SpriteSheetEnum_" + d.Name + ".cs");
        }


        CommitSVN();
    }

  

    private static string GenerateInstanciationFunction(string name)
    {
        StringBuilder csharp = new StringBuilder();

        csharp.AppendLine("    public static Sprite InstanciateSprite(SpriteSheet." + name + " sprite)");
        csharp.AppendLine("    {");
        csharp.AppendLine("        return InstanciateSprite(sprite.ToString());");
        csharp.AppendLine("    }");

        csharp.AppendLine("    public static Sprite InstanciateAnimatedSprite(SpriteSheet." + name + " sprite)");
        csharp.AppendLine("    {");
        csharp.AppendLine("        return InstanciateAnimatedSprite(sprite.ToString());");
        csharp.AppendLine("    }");


        csharp.AppendLine("    public static Sprite InstanciateSprite(SpriteSheet." + name + " sprite, bool useZManager)");
        csharp.AppendLine("    {");
        csharp.AppendLine("        return InstanciateSprite(sprite.ToString(), useZManager);");
        csharp.AppendLine("    }");

        csharp.AppendLine("    public static Sprite InstanciateAnimatedSprite(SpriteSheet." + name + " sprite, bool useZManager)");
        csharp.AppendLine("    {");
        csharp.AppendLine("        return InstanciateAnimatedSprite(sprite.ToString(), useZManager);");
        csharp.AppendLine("    }");
        csharp.AppendLine(string.Empty);
        return csharp.ToString();
    }

    public static void AddFileToSVN(string filename)
    {
        RCS.Add(filename);
    }

    private static void CommitSVN()
    {
        RCS.Commit(ResourceDir);
    }
}
