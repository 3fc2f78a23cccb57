/*
 * スタンドイン	：Windows の user32（ウィンドウ管理）の代わり
 * 概要			：ExcelDao と Utility.CommFunc が呼ぶ FindWindow・SetForegroundWindow・ShowWindow だけを持つ。
 *				  Mono は User32.dll を libUser32.dll.so、USER32.DLL を libUSER32.DLL.so として
 *				  プログラムのフォルダーから探すため、E_Search のビルドがこの両方の名前で置く。
 *				  ここにはウィンドウがない（スタンドインの Excel にもない）ので、探しても見つからず 0 を返し、
 *				  前面表示・表示状態の変更は何もせず 0 を返す。
 */
#include <stddef.h>

void *FindWindow(const void *lpClassName, const void *lpWindowName)
{
    return NULL;
}

int SetForegroundWindow(void *hWnd)
{
    return 0;
}

int ShowWindow(void *hWnd, int nCmdShow)
{
    return 0;
}
