/*
 * CLDC helper for the 240 by 240 screen. The scenes hold one; nothing of it is used.
 */
public class tips_CLDC1_240 {
}
