/*
 * DoJa 3 sound helper. Sound goes through EvteDor.MySound; nothing of this is used.
 */
public class tips_Doja3_sound {
}
