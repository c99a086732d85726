/*
 * Eight noise kinds, from Perlin (0) through Random (7).
 */
namespace TerrainComposer2{
	public enum InputNoise{
		Perlin,Billow,Ridged,Cell,IQ,Swiss,Jordan,Random	
	}	
}
